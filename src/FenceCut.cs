/*
 * Lets a player standing in this trigger cut the fence. Entering registers this component as the
 * player's m_FenceTarget, leaving clears it, and CutFence swaps in the cut mesh.
 */
using UnityEngine;

public class FenceCut : MonoBehaviour
{
    public Mesh m_Mesh;

    void OnTriggerEnter(Collider player)
    {
        PlayerController playerController = player.GetComponent<PlayerController>();

        if (playerController != null)
            playerController.m_FenceTarget = this;
    }

    void OnTriggerExit(Collider player)
    {
        PlayerController playerController = player.GetComponent<PlayerController>();

        if (playerController != null)
            playerController.m_FenceTarget = null;
    }


    public void CutFence()
    {
        GetComponent<MeshFilter>().mesh = m_Mesh;

        // Needs at least two Collider components on this object; the first two in component order
        // are turned off.
        GetComponents<Collider>()[0].enabled = false;
        GetComponents<Collider>()[1].enabled = false;
    }
}
