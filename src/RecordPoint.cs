/*
 * An interactable point that lets the player open the file-record UI while they overlap it.
 */
using UnityEngine;

public class RecordPoint : MonoBehaviour, IInteractionableObject
{
    private SpriteRenderer RecordPointSR;

    public Sprite NormalSprite;
    public Sprite ActiveSprite;

    private void Awake()
    {
        RecordPointSR = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        RecordPointSR.sprite = NormalSprite;
    }

    public void InteractionEvent()
    {
        // Runs only when the character is neither jumping nor able to use a skill.
        if (!(PlaySystem.Component.CurrentCharacterComponent.IsJumping ||
                PlaySystem.Component.CurrentCharacterComponent.SkillUsePossible))
        {
            if (TimerUISystem.TimerOn)
            {
                // While a timer is running, only a notification is shown.
                UISystem.Component.EventOperation(UISystem.Type.Notification, NotificationUISystem.NotificationType.TimerActivating);
            }
            else
            {
                // Otherwise the server record is skipped when EditSystem.EditAndSaveBit is set,
                // but the sound, the FileRecord UI and the switch of key input to the UI happen
                // either way.
                if (!EditSystem.EditAndSaveBit)
                {
                    PlaySystem.Component.ServerInformationRecord();
                }
                AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Other, AudioSystem.SourceType.RecordPointActive);
                UISystem.Component.EventOperation(UISystem.Type.FileRecord, true);
                KeyReceiveSystem.Type = KeyReceiveSystem.ReceiveType.UI;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            RecordPointSR.sprite = ActiveSprite;
            // Entering and leaving swap the sprite and register or clear this object as the
            // current interaction target.
            PlaySystem.Component.RegisterOrClearInteractionObject(this, true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            RecordPointSR.sprite = NormalSprite;
            PlaySystem.Component.RegisterOrClearInteractionObject(this, false);
        }
    }
}
