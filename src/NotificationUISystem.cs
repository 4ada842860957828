/*
 * Keeps one notification window per notification type, collected from this object's children at
 * Awake and hidden there. An event picks the window by type, activates it and passes control to
 * it, and the window schedules its own hiding; the array form also sets the window's anchored
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotificationUISystem : ParticularUISystem
{
    public enum NotificationType { ServerPieceCollect, NewCharacter, IdenticalCharacter, RouterPointActive, SavePointActive, TimerActivating, AllTimerActive, RetryInformation }

    private Dictionary<NotificationType, NotificationWindow> NotificationWindows;

    private void Awake()
    {
        NotificationWindows = new Dictionary<NotificationType, NotificationWindow>();

        GameObject t_GO;
        NotificationWindow t_NotificationWindow;
        for (int i = 0; i < transform.childCount; i++) //NotificationWindows(integrated)
        {
            t_GO = transform.GetChild(i).gameObject;
            t_NotificationWindow = t_GO.GetComponent<NotificationWindow>();
            // Each child needs a NotificationWindow, and a second child of the same type makes Add
            // throw.
            NotificationWindows.Add(t_NotificationWindow.type, t_NotificationWindow);
            t_GO.SetActive(false);
        }
    }

    public override void EventOperation()
    {
        Debug.Log("NotificationUISystem require argument");
    }
    public override void EventOperation(dynamic arg)
    {
        NotificationType t_Type = arg;

        NotificationWindows[t_Type].gameObject.SetActive(true);
        NotificationWindows[t_Type].EventOperation();
    }
    public override void EventOperation(dynamic[] args)
    {
        // args[0] is the notification type and args[1] the position, as UISystem packs them.
        NotificationType t_Type = args[0];
        NotificationWindows[t_Type].gameObject.SetActive(true);
        NotificationWindows[t_Type].EventOperation((Vector2)args[1]);
    }
}
