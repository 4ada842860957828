/*
 * Base for an editable setting that SettingUISystem highlights and sends keys to in Modify mode;
 * Awake starts it unhighlighted.
 */
using UnityEngine;

public abstract class SettingWindowProperty : MonoBehaviour
{
    public abstract void OnSelectEvent();
    public abstract void OffSelectEvent();
    public abstract void PropertyModifyEvent(KeyCode key);

    protected virtual void Awake()
    {
        OffSelectEvent();
    }
}
