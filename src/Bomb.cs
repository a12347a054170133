/*
 * A carried item that counts as planted when it is dropped while its trigger touches a collider
 * named "cisterna"; FinishTrigger checks the static m_Planted flag before the ending can run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bomb : Item
{
    public bool m_InSpot;
    public static bool m_Planted = false;

    protected override void OnTriggerEnter(Collider player)
    {
        base.OnTriggerEnter(player);
        if (player.name == "cisterna")
        {
            m_InSpot = true;
        }
    }

    protected override void OnTriggerExit(Collider player)
    {
        base.OnTriggerExit(player);
        if (player.name == "cisterna")
        {
            m_InSpot = false;
        }
    }

    public override void Drop()
    {
        base.Drop();
        if (m_InSpot)
        {
            Debug.Log("Uzminavom!");
            m_Planted = true;
        }
    }
}
