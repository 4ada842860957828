/*
 * Shows the confirmation window held in the first child and resets its highlight when opened, and
 * hides it when closed. The bool given to EventOperation picks which of the two happens, and Awake
 * starts the window hidden.
 */
using UnityEngine;

public class WriteOffCheckUISystem : ParticularUISystem
{
    private GameObject WriteOffCheckWindow;

    private void Awake()
    {
        WriteOffCheckWindow = transform.GetChild(0).gameObject;
        WriteOffCheckWindow.SetActive(false);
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

    private void SystemActive()
    {
        WriteOffCheckWindow.SetActive(true);
        SelectionInitialize();
    }

    private void SystemUnActive()
    {
        WriteOffCheckWindow.SetActive(false);
    }
}
