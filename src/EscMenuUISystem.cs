/*
 * Shows the pause menu held in the first child, resets its highlight and sets the time scale to 0
 * while it is open; closing hides it and sets the time scale back to 1. The bool given to
 * EventOperation picks which of the two happens.
 */
using UnityEngine;

public class EscMenuUISystem : ParticularUISystem
{
    private GameObject EscMenuWindow;

    void Awake()
    {
        EscMenuWindow = transform.GetChild(0).gameObject;
        EscMenuWindow.SetActive(false);
    }

    public override void EventOperation()
    {

    }

    public override void EventOperation(dynamic isChecking)
    {
        // The dynamic argument must convert to bool at run time, or this assignment throws.
        bool SystemActiveCheck = isChecking;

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

    private void SystemActive()
    {
        EscMenuWindow.SetActive(true);
        SelectionInitialize();

        Time.timeScale = 0;
    }

    private void SystemUnActive()
    {
        EscMenuWindow.SetActive(false);

        Time.timeScale = 1;
    }
}
