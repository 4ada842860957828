/*
 * Adjusts sound-effect volume from the settings window with the left and right arrows. OnEnable
 * loads the saved value and places the bar marker. Each press moves the value by 0.1, stores it in
 * the current settings, moves the marker and passes the value to AudioSystem.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFXVolumeProperty : SettingWindowProperty
{
    public GameObject SelectEffect;
    public RectTransform VolumeBarNavigation;

    private float currentVolume;

    private Vector3 NavigationPosition;

    /// <summary>
    /// This is the marker's x at full volume. The position is linear, so volume 0.5 puts the marker
    /// at 430.
    /// </summary>
    private readonly float maxNavigationPos = 860f;

    private void OnEnable()
    {
        currentVolume = SinabroSystem.Component.CurrentSettingInformation.sfxVolume;
        // The starting position is kept so that y and z stay as laid out and only x changes.
        NavigationPosition = VolumeBarNavigation.anchoredPosition;

        SetNavigationPosition();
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
        switch (key)
        {
            case KeyCode.LeftArrow:

                // Clamped to the 0–1 range, so a left press at 0.05 gives 0, not -0.05.
                currentVolume = Mathf.Max(currentVolume - 0.1f, 0);
                VolumeModifyReflect();

                break;

            case KeyCode.RightArrow:

                currentVolume = Mathf.Min(currentVolume + 0.1f, 1);
                VolumeModifyReflect();

                break;
        }
    }

    private void VolumeModifyReflect()
    {
        SinabroSystem.Component.CurrentSettingInformation.sfxVolume = currentVolume;
        SetNavigationPosition();

        AudioSystem.Component.SFXVolumeModify(currentVolume);
    }

    private void SetNavigationPosition()
    {
        NavigationPosition.x = currentVolume * maxNavigationPos;
        VolumeBarNavigation.anchoredPosition = NavigationPosition;
    }
}
