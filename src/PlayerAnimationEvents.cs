/*
 * Sets the parent PlayerController back to IDLE when EndInteractionWithItemAnimation is invoked,
 * which ends an item interaction.
 */
using UnityEngine;

public class PlayerAnimationEvents : MonoBehaviour
{
    private PlayerController playerController;

    private void Awake()
    {
        playerController = GetComponentInParent<PlayerController>();
    }

    void EndInteractionWithItemAnimation()
    {
        playerController.playerState = PlayerController.State.IDLE;
    }
}
