/*
 * Checks for the player entering while the Pink character is active; that branch takes no action.
 */
using UnityEngine;

public class TeleportBox : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (PlaySystem.Component.CurrentCharacterType == Player.CharacterType.Pink)
            {

            }
        }
    }
}
