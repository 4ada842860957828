/*
 * Shows the particleEffect setting as a checkbox in the settings window. OnEnable loads the stored
 * value and shows it. Each Space press through PropertyModifyEvent flips the local copy, writes it
 * back to the current settings at once and redraws the check mark.
 */
using UnityEngine;

public class ParticleEffectProperty : SettingWindowProperty
{
    public GameObject SelectEffect;
    public GameObject CheckEffect;

    private bool currentParticleEffect;

    private void OnEnable()
    {
        // This reloads on every enable, so the box starts from the stored setting rather than from
        // the last local value.
        currentParticleEffect = SinabroSystem.Component.CurrentSettingInformation.particleEffect;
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
            currentParticleEffect = !currentParticleEffect;
            CheckModifyReflect();
        }
    }

    private void CheckModifyReflect()
    {
        SinabroSystem.Component.CurrentSettingInformation.particleEffect = currentParticleEffect;
        SetCheckBoxActive();
    }

    private void SetCheckBoxActive()
    {
        CheckEffect.SetActive(currentParticleEffect);
    }
}
