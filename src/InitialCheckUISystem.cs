/*
 * Shows a notice window that the player dismisses with Space. Dismissing asks UISystem to close
 * the InitialCheck UI. Closing opens the initial menu before hiding this window.
 */
using UnityEngine;

public class InitialCheckUISystem : ParticularUISystem
{
    private GameObject InitialCheckWindow;

    private void Awake()
    {
        InitialCheckWindow = transform.GetChild(0).gameObject;
    }
    public override void EventOperation()
    {
        
    }

    public override void EventOperation(object arg)
    {
        if ((bool)arg)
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
        if (key == KeyCode.Space)
        {
            UISystem.Component.EventOperation(UISystem.Type.InitialCheck, false);
        }
    }

    /// <summary>
    /// Overridden with no body, so the base class handling does not run for this window.
    /// </summary>
    protected override void OffParticularUIEvent()
    {
        
    }

    private void SystemActive()
    {
        InitialCheckWindow.SetActive(true);
    }

    private void SystemUnActive()
    {
        UISystem.Component.EventOperation(UISystem.Type.InitialSelect, true);

        InitialCheckWindow.SetActive(false);
    }
}
