/*
 * One entry of the pause menu. Highlighting toggles its effect object, and a click acts by its
 * Option value: it asks UISystem to close the menu, to open settings, or to leave for the server
 * selection scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscMenuWindowButton : SelectOptionUI
{
    public enum Option
    {
        Continue,
        Setting,
        SwitchSelectServerScene
    }

    public GameObject SelectEffect;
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
                UISystem.Component.EventOperation(UISystem.Type.EscMenu, false);
                break;
            case Option.Setting:
                UISystem.Component.EventOperation(UISystem.Type.Setting, true);
                break;
            case Option.SwitchSelectServerScene:
                // When ServerInformationModifyReady is set, the record-check window opens instead
                // of leaving at once. Otherwise the menu is closed first, and EscMenuUISystem's
                // close path sets the time scale back to 1 before the scene switches.
                if (PlaySystem.Component.ServerInformationModifyReady)
                {
                    UISystem.Component.EventOperation(UISystem.Type.RecordCheck, true);
                }
                else
                {
                    UISystem.Component.EventOperation(UISystem.Type.EscMenu, false);
                    SceneSystem.Component.SwitchScene(SceneSystem.SceneType.SelectServerScene);
                }
                break;
        }
    }
}
