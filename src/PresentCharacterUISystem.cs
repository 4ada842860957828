/*
 * Shows a guide window for the current character, with one window per character type taken from
 * the children and hidden at Awake. Argument-less events toggle it; while it is on, character
 * changes and retries replace it with the window of the now-current character, and updates from
 * Player3 and Player5 re-enable the window. Damage hides the window but leaves isActive set.
 */
using UnityEngine;
using System.Collections.Generic;
public class PresentCharacterUISystem : ParticularUISystem
{
    private Dictionary<Player.CharacterType, PresentCharacterWindow> PresentWindows;
    /// <summary>
    /// The character whose window was last shown; hiding always targets this one.
    /// </summary>
    private Player.CharacterType currentCharacter;
    private bool isActive;

    private void Awake()
    {
        PresentWindows = new Dictionary<Player.CharacterType, PresentCharacterWindow>();

        GameObject t_GO;
        PresentCharacterWindow t_PresentWindow;
        for (int i = 0; i < transform.childCount; i++)
        {
            t_GO = transform.GetChild(i).gameObject;
            t_PresentWindow = t_GO.GetComponent<PresentCharacterWindow>();
            PresentWindows.Add(t_PresentWindow.presentType, t_PresentWindow);
            t_GO.SetActive(false);
        }

        isActive = false;

        // Subscribed in Awake and removed in OnDestroy, so a disable and enable keeps the handlers.
        PlaySystem.CharacterChangeNotify += CharacterChange;
        // Because isActive stays set, a guide hidden by damage comes back on the next retry
        // through CharacterChange.
        Player.PlayerDamagedNotify += SystemUnActive;
        Player.PlayerRetryNotify += CharacterChange;

        Player3.PresentWindowUpdateNotify += PresentWindowUpdate;
        Player5.PresentWindowUpdateNotify += PresentWindowUpdate;
    }
    private void OnDestroy()
    {
        PlaySystem.CharacterChangeNotify -= CharacterChange;
        Player.PlayerDamagedNotify -= SystemUnActive;
        Player.PlayerRetryNotify -= CharacterChange;

        Player3.PresentWindowUpdateNotify -= PresentWindowUpdate;
        Player5.PresentWindowUpdateNotify -= PresentWindowUpdate;
    }


    public override void EventOperation()
    {
        // Every argument-less event flips the guide between shown and hidden; the guide hidden by
        // damage counts as hidden.
        isActive = !PresentWindows[currentCharacter].gameObject.activeSelf;
        if (isActive)
        {
            SystemActive();
        }
        else
        {
            SystemUnActive();
        }
    }
    public override void EventOperation(dynamic arg){ }
    public override void EventOperation(dynamic[] args){ }


    private void CharacterChange()
    {
        if(isActive)
        {
            // Hiding first uses the stored character, so the old window closes before SystemActive
            // reads and opens the new one.
            SystemUnActive();
            SystemActive();
        }
    }


    private void SystemActive()
    {
        currentCharacter = PlaySystem.Component.CurrentCharacterType;

        PresentWindows[currentCharacter].gameObject.SetActive(true);
    }
    private void SystemUnActive()
    {
        PresentWindows[currentCharacter].gameObject.SetActive(false);
    }


    private void PresentWindowUpdate() //Player3, 5 Notify
    {
        if(isActive)
        {
            // Turning off and on re-runs OnEnable on the window and its active descendants,
            // refreshing the pages and their elements.
            PresentWindows[currentCharacter].gameObject.SetActive(false);
            PresentWindows[currentCharacter].gameObject.SetActive(true);
        }
    }
}
