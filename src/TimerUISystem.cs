/*
 * Runs a fixed pool of countdown displays, the children of the first child, keyed by caller-chosen
 * IDs. The array event starts, refreshes or stops a timer; FixedUpdate draws and decrements every
 * active count each physics step, and when any reaches zero the current character takes damage.
 * Damage and retry notifications clear every timer. The static TimerOn and ActiveAll report
 * whether any timer runs and whether every slot is taken.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TimerUISystem : ParticularUISystem
{
    public static bool TimerOn { get; set; }
    public static bool ActiveAll { get; protected set; }

    private GridLayoutGroup TimerWindowGL;
    private TimerText[] TimerTexts;
    private Dictionary<int, TimerText> ActiveTimer;
    private Dictionary<int, int> RemainCount;
    private int index;
    /// <summary>
    /// Gathered across the loop so several timers expiring in one step cause a single damage call.
    /// </summary>
    private bool Reset { get; set; }

    private void Awake()
    {
        Transform t_TimerWindow = transform.GetChild(0);
        TimerWindowGL = t_TimerWindow.gameObject.GetComponent<GridLayoutGroup>();

        TimerTexts = new TimerText[t_TimerWindow.childCount];
        for (int i = 0; i < TimerTexts.Length; i++)
        {
            TimerTexts[i] = t_TimerWindow.GetChild(i).gameObject.GetComponent<TimerText>();
            TimerTexts[i].gameObject.SetActive(false);
        }

        ActiveTimer = new Dictionary<int, TimerText>();
        RemainCount = new Dictionary<int, int>();

        index = -1;
        TimerOn = false;
        ActiveAll = false;

        Reset = false;

        Player.PlayerDamagedNotify += AllTimerReset;
        Player.PlayerRetryNotify += AllTimerReset;
    }

    // Leaving the server destroys this system; its handlers go with it.
    private void OnDestroy()
    {
        Player.PlayerDamagedNotify -= AllTimerReset;
        Player.PlayerRetryNotify -= AllTimerReset;
    }

    private void FixedUpdate()
    {
        foreach (int t_ID in ActiveTimer.Keys)
        {
            ActiveTimer[t_ID].ConvertText(RemainCount[t_ID]);
            // A count starting at 3 shows 3, 2, 1 over three steps and triggers damage on the
            // third.
            RemainCount[t_ID]--;

            if(RemainCount[t_ID] <= 0)
            {
                Reset = true;
            }
        }

        // Applying damage after the loop keeps ActiveTimer unchanged while it is enumerated, even
        // if damage leads to AllTimerReset.
        if(Reset)
        {
            PlaySystem.Component.CurrentCharacterComponent.Damaged(true);
            Reset = false;
        }
    }


    public override void EventOperation(){ }
    public override void EventOperation(dynamic arg){ }
    public override void EventOperation(dynamic[] args)
    {
        // args are the timer ID, the count in physics steps and a TextAnchor, which is used only
        // when the pool is empty.
        int t_TimerID = args[0];
        int t_Remain = args[1];

        if(!ActiveTimer.ContainsKey(t_TimerID))
        {
            // With every slot taken, new IDs are ignored while known IDs can still be refreshed.
            if (ActiveAll) { return; }
            else if(ActiveTimer.Count == 0)
            {
                TimerWindowGL.childAlignment = args[2];
            }
            ActiveTimer.Add(t_TimerID, GetTimer());
            RemainCount.Add(t_TimerID, 0);
            ActiveTimer[t_TimerID].gameObject.SetActive(true);
            TimerOn = true;

            if (ActiveTimer.Count >= TimerTexts.Length)
            {
                ActiveAll = true;
            }
        }

        RemainCount[t_TimerID] = t_Remain;

        // A count of 0 frees the slot; for an unknown ID the timer is added and removed at once.
        if(t_Remain == 0)
        {
            ActiveTimer[t_TimerID].gameObject.SetActive(false);
            ActiveTimer.Remove(t_TimerID);
            RemainCount.Remove(t_TimerID);

            if (ActiveTimer.Count <= 0) { TimerOn = false; }
            ActiveAll = false;
        }
    }


    /// <summary>
    /// Round-robin through the pool, passing over slots in use; ActiveAll blocks new timers once
    /// all are taken, so a free slot is always found.
    /// </summary>
    private TimerText GetTimer()
    {
        do { index = (index + 1) % TimerTexts.Length; }
        while (TimerTexts[index].gameObject.activeSelf);
        return TimerTexts[index];
    }


    private void AllTimerReset()
    {
        // Keys are copied first because removing entries while enumerating the dictionary's keys
        // throws.
        int[] t_Keys = new int[ActiveTimer.Count];
        ActiveTimer.Keys.CopyTo(t_Keys, 0);

        for(int i = 0; i< t_Keys.Length; i++)
        {
            ActiveTimer[t_Keys[i]].gameObject.SetActive(false);
            ActiveTimer.Remove(t_Keys[i]);
            RemainCount.Remove(t_Keys[i]);
        }
        TimerOn = false;
        ActiveAll = false;
    }
}
