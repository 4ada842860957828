/*
 * Saves the player's position at this point when they enter it, unless a timer is running. A
 * static currentPointID shared by all save points holds the last one used, so re-entering it is
 * ignored until PlaySystem reports SavePointActiveReady.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour
{
    private SpriteRenderer SavePointSR;

    public Sprite ActiveSprite;
    public Sprite UnactiveSprite;

    private static int currentPointID;
    private int savePointID;

    private void Awake()
    {
        SavePointSR = GetComponent<SpriteRenderer>();
        savePointID = GetInstanceID();
    }

    private void OnEnable()
    {
        SavePointSR.sprite = UnactiveSprite;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Blocked only for the last-used point while SavePointActiveReady is false; other points,
        // or this one once ready, proceed.
        if (!(currentPointID == savePointID && !PlaySystem.Component.SavePointActiveReady))
        {
            if (collision.gameObject.CompareTag("Player"))
            {
                SavePointSR.sprite = ActiveSprite;
                // The sprite lights up even when the timer blocks the save.
                if (TimerUISystem.TimerOn)
                {
                    UISystem.Component.EventOperation(UISystem.Type.Notification, NotificationUISystem.NotificationType.TimerActivating);
                }
                else
                {
                    PlaySystem.Component.SetSaveState(transform.position);
                    // Recorded only after a save actually happens.
                    currentPointID = savePointID;
                    AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Other, AudioSystem.SourceType.SavePointActive);
                    UISystem.Component.EventOperation(UISystem.Type.Notification, NotificationUISystem.NotificationType.SavePointActive);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            SavePointSR.sprite = UnactiveSprite;
        }
    }
}
