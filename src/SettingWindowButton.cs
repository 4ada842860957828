/*
 * A button of the settings window that shows its highlight through SelectEffect. On a click, only
 * the Language option does anything: it opens the Language window. Buttons with a SettingProperty
 * are edited through SettingUISystem's Modify mode instead of through OnClickEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingWindowButton : SelectOptionUI
{
    public enum Option
    {
        MusicVolume,
        SFXVolume,
        WindowMode,
        ParticleEffect,
        ColorExpress,
        Language
    };

    public SettingWindowProperty SettingProperty;

    public GameObject SelectEffect;
    public Option option;

    public override void OnSelectEvent()
    {
        SelectEffect.SetActive(true);
    }

    public override void OffSelectEvent()
    {
        SelectEffect.SetActive(false);
    }

    public override void OnClickEvent()
    {
        if (option == Option.Language)
        {
            UISystem.Component.EventOperation(UISystem.Type.Language, true);
        }
    }
}
