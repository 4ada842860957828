/*
 * Runs the settings window in two modes. In Select mode, the arrow keys move between buttons as in
 * the base class. Space on a button that has a SettingWindowProperty highlights that property and
 * switches to Modify, while a button without one is clicked. In Modify mode, the arrow keys and
 * Space go to the property's PropertyModifyEvent, and Escape leaves the property and returns to
 * Select. Escape in Select mode saves the settings through SinabroSystem and closes the window.
 */
using UnityEngine;

public class SettingUISystem : ParticularUISystem
{
    private GameObject SettingWindow;

    /// <summary>
    /// Set to Select in Awake and reset to Select on every close, so reopening never lands in
    /// Modify.
    /// </summary>
    private SettingMode mode;

    /// <summary>
    /// The property being edited. It is set on entering Modify and is not cleared on leaving, but
    /// it is read only while in Modify.
    /// </summary>
    private SettingWindowProperty CurrentSettingProperty;

    enum SettingMode
    {
        Select,
        Modify
    }

    void Awake()
    {
        SettingWindow = transform.GetChild(0).gameObject;
        mode = SettingMode.Select;
        SettingWindow.SetActive(false);
    }

    public override void EventOperation()
    {

    }

    public override void EventOperation(dynamic arg)
    {
        bool SystemActiveCheck = arg;

        if (SystemActiveCheck)
        {
            SystemActive();
        }
        else
        {
            SystemUnActive();
        }
    }

    public override void EventOperation(object[] args)
    {

    }

    public override void MoveOrClickSelection(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.LeftArrow:
                // In Modify mode, the arrow keys are passed on to the property, which decides what
                // each direction changes.
                if (mode == SettingMode.Select)
                {
                    if (CurrentSelectOption.LeftSelectOption == null)
                    {
                        break;
                    }

                    CurrentSelectOption.OffSelectEvent();
                    CurrentSelectOption = CurrentSelectOption.LeftSelectOption;
                    CurrentSelectOption.OnSelectEvent();
                }
                else if (mode == SettingMode.Modify)
                {
                    if (CurrentSettingProperty != null)
                    {
                        CurrentSettingProperty.PropertyModifyEvent(key);
                    }
                }
                break;
            case KeyCode.RightArrow:
                if (mode == SettingMode.Select)
                {
                    if (CurrentSelectOption.RightSelectOption == null)
                    {
                        break;
                    }

                    CurrentSelectOption.OffSelectEvent();
                    CurrentSelectOption = CurrentSelectOption.RightSelectOption;
                    CurrentSelectOption.OnSelectEvent();
                }
                else if (mode == SettingMode.Modify)
                {
                    if (CurrentSettingProperty != null)
                    {
                        CurrentSettingProperty.PropertyModifyEvent(key);
                    }
                }
                break;
            case KeyCode.DownArrow:
                if (mode == SettingMode.Select)
                {
                    if (CurrentSelectOption.DownSelectOption == null)
                    {
                        break;
                    }

                    CurrentSelectOption.OffSelectEvent();
                    CurrentSelectOption = CurrentSelectOption.DownSelectOption;
                    CurrentSelectOption.OnSelectEvent();
                }
                else if (mode == SettingMode.Modify)
                {
                    if (CurrentSettingProperty != null)
                    {
                        CurrentSettingProperty.PropertyModifyEvent(key);
                    }
                }
                break;
            case KeyCode.UpArrow:
                if (mode == SettingMode.Select)
                {
                    if (CurrentSelectOption.UpSelectOption == null)
                    {
                        break;
                    }

                    CurrentSelectOption.OffSelectEvent();
                    CurrentSelectOption = CurrentSelectOption.UpSelectOption;
                    CurrentSelectOption.OnSelectEvent();
                }
                else if (mode == SettingMode.Modify)
                {
                    if (CurrentSettingProperty != null)
                    {
                        CurrentSettingProperty.PropertyModifyEvent(key);
                    }
                }
                break;
            case KeyCode.Space:
                if (mode == SettingMode.Select)
                {
                    // The button's highlight goes off whether the button enters Modify or is
                    // clicked.
                    CurrentSelectOption.OffSelectEvent();

                    // The option must carry a SettingWindowButton, and its SettingProperty decides
                    // between editing in place and clicking.
                    SettingWindowButton button = CurrentSelectOption.gameObject.GetComponent<SettingWindowButton>();

                    if (button.SettingProperty != null)
                    {
                        CurrentSettingProperty = button.SettingProperty;
                        CurrentSettingProperty.OnSelectEvent();

                        mode = SettingMode.Modify;
                    }
                    else
                    {
                        // Buttons without a property act through OnClickEvent, as Language does by
                        // opening another window.
                        CurrentSelectOption.OnClickEvent();
                    }
                }
                else if (mode == SettingMode.Modify)
                {
                    if (CurrentSettingProperty != null)
                    {
                        CurrentSettingProperty.PropertyModifyEvent(key);
                    }
                }
                break;
            case KeyCode.Escape:
                if (mode == SettingMode.Select)
                {
                    OffParticularUIEvent();
                }
                else if (mode == SettingMode.Modify)
                {
                    // ReSelection lights the button again, since its highlight was turned off when
                    // Modify began.
                    CurrentSettingProperty.OffSelectEvent();
                    mode = SettingMode.Select;
                    ReSelection();
                }
                break;
        }
    }

    protected override void OffParticularUIEvent()
    {
        // The settings are written out before the window closes, so every exit by Escape from
        // Select mode saves them.
        SinabroSystem.Component.FileModifyToSettingInformation();
        UISystem.Component.EventOperation(this.UISystemType, false);
    }

    private void SystemActive()
    {
        SettingWindow.SetActive(true);
        SelectionInitialize();
    }

    private void SystemUnActive()
    {
        mode = SettingMode.Select;
        SettingWindow.SetActive(false);
    }
}
