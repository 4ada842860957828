/*
 * One main-menu entry whose option decides which UI a click opens through UISystem.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitialSelectWindowButton : SelectOptionUI
{
    public enum Option { FileSelect, Setting, Langauge, Credits, Close }   
     
    public GameObject SelectEffect;
    public Option option;                //초이스 결과를 넣어주는 변수

    public override void OnSelectEvent()    //선택
    {
        SelectEffect.SetActive(true);
    }

    public override void OffSelectEvent()
    {
        SelectEffect.SetActive(false);
    }

    public override void OnClickEvent()     
    {
        switch(option)
        {
            case Option.FileSelect:

                // Only file selection closes the main menu first. Setting, Language and Credits
                // open on top of it.
                UISystem.Component.EventOperation(UISystem.Type.InitialSelect, false);
                UISystem.Component.EventOperation(UISystem.Type.FileSelect, true);

                break;

            case Option.Setting:

                UISystem.Component.EventOperation(UISystem.Type.Setting, true);

                break;

            case Option.Langauge:

                UISystem.Component.EventOperation(UISystem.Type.Language, true);

                break;

            case Option.Credits:

                UISystem.Component.EventOperation(UISystem.Type.Credits, true);
                break;

            // Close is matched but performs no action.
            case Option.Close:

                break;
        }
    }
}
