using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A prompt option: Continue closes the prompt through UISystem, which also pops key focus;
/// SwitchScene moves to the server selection scene.
/// </summary>
[RequireComponent(typeof(Outline))]
public class RecordCheckWindowButton : SelectOptionUI
{
    public GameObject SelectEffect;

    public enum Option { Continue, SwitchScene } // RecordCheckWindow All Option
    public Option option;

    public override void OnSelectEvent()
    {
        SelectEffect.SetActive(true);
    }
    public override void OffSelectEvent()
    {
        SelectEffect.SetActive(false);
    }

    public override void OnClickEvent()
    {
        switch (option)
        {
            case Option.Continue:
                // Goes through UISystem, not the panel directly, so the selectable stack and key
                // mode are restored.
                UISystem.Component.EventOperation(UISystem.Type.RecordCheck, false);
                break;
            case Option.SwitchScene:
                // Closes the prompt and the pause menu first, as the menu's own path to the map
                // does, so time runs again.
                UISystem.Component.EventOperation(UISystem.Type.RecordCheck, false);
                UISystem.Component.EventOperation(UISystem.Type.EscMenu, false);
                SceneSystem.Component.SwitchScene(SceneSystem.SceneType.SelectServerScene);
                break;
        }
    }
}
