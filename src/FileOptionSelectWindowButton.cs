/*
 * One entry of the file option popup, where the option field decides what a click does. Generate
 * opens the play-formula picker, WriteOn switches straight to the server selection scene, and
 * WriteOff opens the erase confirmation.
 */
using UnityEngine;

public class FileOptionSelectWindowButton : SelectOptionUI
{
    public enum Option { Generate, WriteOn, WriteOff }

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

    public override void OnClickEvent() //서버 입장
    {
        switch (option)
        {
            case Option.Generate:
                UISystem.Component.EventOperation(UISystem.Type.PlayFomulaSelect, true);
                break;
            case Option.WriteOn:
                SceneSystem.Component.SwitchScene(SceneSystem.SceneType.SelectServerScene);
                break;
            case Option.WriteOff:
                UISystem.Component.EventOperation(UISystem.Type.WriteOffCheck, true);
                break;
        }
    }
}
