/*
 * Controls the main menu window. Awake hides it, EventOperation(true) shows it and resets the
 * highlighted option, and EventOperation(false) hides it. The parameterless and object[] events do
 * nothing.
 */
using UnityEngine;

public class InitialSelectUISystem : ParticularUISystem
{
    private GameObject InitialSelecctWindow;

    private void Awake()
    {
        InitialSelecctWindow = transform.GetChild(0).gameObject;
        InitialSelecctWindow.SetActive(false);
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

    /// <summary>
    /// Overridden with no body, so leaving this menu triggers nothing extra.
    /// </summary>
    protected override void OffParticularUIEvent()
    {
        
    }

    private void SystemActive()
    {
        InitialSelecctWindow.SetActive(true);

        SelectionInitialize();
    }

    private void SystemUnActive()
    {
        InitialSelecctWindow.SetActive(false);
    }
}
