/*
 * Routes key presses each frame to either gameplay or the UI, based on one static mode shared by
 * every instance. Awake picks the starting mode from playFirst, and other code can switch it
 * through the public Type property. In Play mode, keys go to PlaySystem and to UISystem events; in
 * UI mode, arrow, Space and Escape presses go to UISystem.KeyInteraction.
 */
using System;
using UnityEngine;

public class KeyReceiveSystem : MonoBehaviour
{
    public enum ReceiveType
    {
        Play,
        UI
    }

    /// <summary>
    /// Because this is static, the last instance to run Awake decides the initial mode for all of
    /// them.
    /// </summary>
    public static ReceiveType Type { get; set; }

    public bool playFirst;

    void Awake()
    {
        if (playFirst == true)
        {
            Type = ReceiveType.Play;
        }
        else
        {
            Type = ReceiveType.UI;
        }
    }

    void Update()
    {
        // Play keys are dropped while PlaySystem.Component is null, and the UI branch is not taken
        // either, because Type is still Play.
        if (Type == ReceiveType.Play && PlaySystem.Component != null)
        {
            // At most one of R, Q or Escape acts per frame, in that priority.
            if (Input.GetKeyDown(KeyCode.R))
            {
                PlaySystem.Component.CurrentCharacterComponent.Retry();
            }
            else if (Input.GetKeyDown(KeyCode.Q))
            {
                UISystem.Component.EventOperation(UISystem.Type.PresentCharacter);
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                UISystem.Component.EventOperation(UISystem.Type.EscMenu, true);
            }

            // Space is checked on its own, so it can fire in the same frame as R, Q or Escape, but
            // only while Player.ableKey maps Space to false.
            if (Player.ableKey[KeyCode.Space] == false)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    PlaySystem.Component.InteractionObjectActive();
                }
            }
        }
        else if (Type == ReceiveType.UI)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                UISystem.Component.KeyInteraction(KeyCode.LeftArrow);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                UISystem.Component.KeyInteraction(KeyCode.RightArrow);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                UISystem.Component.KeyInteraction(KeyCode.DownArrow);
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                UISystem.Component.KeyInteraction(KeyCode.UpArrow);
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                UISystem.Component.KeyInteraction(KeyCode.Space);
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                UISystem.Component.KeyInteraction(KeyCode.Escape);
            }
        }
    }
}
