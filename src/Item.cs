/*
 * Base class for items a player can pick up: while a PlayerController's collider is in the
 * trigger, that player's m_ItemTarget points at this item.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    protected virtual void OnTriggerEnter(Collider player)
    {
        PlayerController playerController = player.GetComponent<PlayerController>();

        if(playerController != null)
        {
            playerController.m_ItemTarget = transform;
        }
        
    }

    protected virtual void OnTriggerExit(Collider player)
    {
        PlayerController playerController = player.GetComponent<PlayerController>();

        // Leaving clears m_ItemTarget whatever it holds, even if the player has since entered
        // another item's trigger.
        if (playerController != null)
        {
            playerController.m_ItemTarget = null;
        }
    }

    public virtual void Drop()
    {

    }
}
