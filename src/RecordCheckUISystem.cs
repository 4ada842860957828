/*
 * Shows or hides one record-check prompt, the first child, from a bool argument; showing also
 * initializes the selection. The argument-less and array events do nothing.
 */
using UnityEngine;

public class RecordCheckUISystem : ParticularUISystem
{
    private GameObject RecordCheckWindow;

    private void Awake()
    {
        RecordCheckWindow = transform.GetChild(0).gameObject;
        RecordCheckWindow.SetActive(false);
    }

    public override void EventOperation(){ }
    public override void EventOperation(dynamic arg)
    {
        // The bool arrives through UISystem's bool overload, which updates the selection stack
        // first.
        bool t_ON = arg;
        if(t_ON)
        {
            SystemActive();
        }
        else
        {
            SystemUnActive();
        }
    }
    public override void EventOperation(dynamic[] args){ }


    private void SystemActive()
    {
        RecordCheckWindow.SetActive(true);

        SelectionInitialize();
    }
    private void SystemUnActive()
    {
        RecordCheckWindow.SetActive(false);
    }
}
