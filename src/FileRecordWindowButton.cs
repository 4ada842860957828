/*
 * A button of the file record window. Continue closes that window through UISystem, and
 * SwitchScene goes straight to the server selection scene without closing the window first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileRecordWindowButton : SelectOptionUI
{
    public enum Option
    {
        Continue,
        SwitchScene
    }

    /// <summary>
    /// Shown and hidden by the select events; it must be assigned, because SelectOptionUI.Awake
    /// already calls OffSelectEvent.
    /// </summary>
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
                UISystem.Component.EventOperation(UISystem.Type.FileRecord, false);
                break;
            case Option.SwitchScene:
                SceneSystem.Component.SwitchScene(SceneSystem.SceneType.SelectServerScene);
                break;
        }
    }
}
