/*
 * A notification panel that hides itself a set delay after each show, and hides at once on a
 * player retry while it is enabled.
 */
using UnityEngine;

public class NotificationWindow : MonoBehaviour
{
    public NotificationUISystem.NotificationType type;
    private RectTransform NotificationUIRT;
    public float notifyResidualDelay = 2f; // if it's 0, don't need subscribe NotificationAbort 

    private void Awake()
    {
        NotificationUIRT = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        Player.PlayerRetryNotify += NotificationAbort;
    }
    private void OnDisable()
    {
        Player.PlayerRetryNotify -= NotificationAbort;
    }

    public void EventOperation()
    {
        TryInvokeSetting();
    }
    public void EventOperation(Vector2 position)
    {
        TryInvokeSetting();
        NotificationUIRT.anchoredPosition = position;
    }

    private void TryInvokeSetting()
    {
        // Each show cancels the pending hide and starts a fresh delay; with a delay of 0 nothing
        // is scheduled and the window stays up until something else hides it.
        if(notifyResidualDelay != 0)
        {
            CancelInvoke("NotificationOff");
            Invoke("NotificationOff", notifyResidualDelay);
        }
    }
    private void NotificationOff()
    {
        gameObject.SetActive(false);
    }
    private void NotificationAbort()
    {
        CancelInvoke("NotificationOff");
        NotificationOff();
    }
}
