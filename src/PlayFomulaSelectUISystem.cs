/*
 * Controls the window for choosing a play formula. Awake hides it, EventOperation(true) shows it
 * and resets the highlighted option, and EventOperation(false) hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayFomulaSelectUISystem : ParticularUISystem
{
    private GameObject PlayFomulaSelectWindow;

    private void Awake()
    {
        PlayFomulaSelectWindow = transform.GetChild(0).gameObject;
        PlayFomulaSelectWindow.SetActive(false);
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

    private void SystemActive()
    {
        PlayFomulaSelectWindow.SetActive(true);

        SelectionInitialize();
    }

    private void SystemUnActive()
    {
        PlayFomulaSelectWindow.SetActive(false);
    }
}
