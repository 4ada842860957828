/*
 * Shows the windowMode setting as a checkbox in the settings window. Each Space press flips the
 * local value, stores it in the current settings, applies it through SetResolution and redraws the
 * check mark.
 */
using UnityEngine;
public class WindowModeProperty : SettingWindowProperty
{
    public GameObject SelectEffect;
    public GameObject CheckEffect;

    private bool currentWindowMode;

    private void OnEnable()
    {
        currentWindowMode = SinabroSystem.Component.CurrentSettingInformation.windowMode;
        SetCheckBoxActive();
    }

    public override void OnSelectEvent()
    {
        SelectEffect.SetActive(true);
    }

    public override void OffSelectEvent()
    {
        SelectEffect.SetActive(false);
    }

    public override void PropertyModifyEvent(KeyCode key)
    {
        if (key == KeyCode.Space)
        {
            currentWindowMode = !currentWindowMode;
            CheckModifyReflect();
        }
    }

    private void CheckModifyReflect()
    {
        SinabroSystem.Component.CurrentSettingInformation.windowMode = currentWindowMode;
        // The new mode takes effect as soon as the box is toggled, not when the window closes.
        SinabroSystem.Component.SetResolution(currentWindowMode);

        SetCheckBoxActive();
    }

    private void SetCheckBoxActive()
    {
        CheckEffect.SetActive(currentWindowMode);
    }
}
