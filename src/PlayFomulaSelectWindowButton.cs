/*
 * One play-formula choice. A click sets the formula on the current file and marks the file in use.
 * It then calls FileModifyToFileInformation, updates the file-select icon, closes the picker and
 * switches to the server selection scene.
 */
using UnityEngine;

public class PlayFomulaSelectWindowButton : SelectOptionUI
{
    public GameObject SelectEffect;
    public SinabroSystem.PlayFormulaType playFomula;

    public override void OnSelectEvent()
    {
        SelectEffect.SetActive(true);
    }

    public override void OffSelectEvent()
    {
        SelectEffect.SetActive(false);
    }

    public override void OnClickEvent() //서버 입장
    {
        SinabroSystem.Component.CurrentFileInformation.playFomula = playFomula;
        SinabroSystem.Component.CurrentPlayFormula = playFomula;
        SinabroSystem.Component.CurrentFileInformation.isUsing = true;

        SinabroSystem.Component.FileModifyToFileInformation();

        // FileSelectUISystem reads such an array as file, formula and true, so the icon is redrawn
        // as generated.
        UISystem.Component.EventOperation(UISystem.Type.FileSelect, UISystem.Type.FileOptionSelect,
            SinabroSystem.Component.CurrentFile, playFomula , true);

        UISystem.Component.EventOperation(UISystem.Type.PlayFomulaSelect, false);

        SceneSystem.Component.SwitchScene(SceneSystem.SceneType.SelectServerScene);
    }
}
