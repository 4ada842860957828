/*
 * A button of the confirmation dialog for erasing a save file. WriteOn only closes the dialog.
 * WriteOff resets the current file's record, saves it, removes its progress folder, refreshes the
 * file selection UI and then closes the dialog.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class WriteOffCheckWindowButton : SelectOptionUI
{
    public enum Option
    {
        WriteOn,
        WriteOff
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
            case Option.WriteOn:
                UISystem.Component.EventOperation(UISystem.Type.WriteOffCheck, false);
                break;
            case Option.WriteOff:
                // The new record keeps the current file but uses the Standard play formula, with
                // each flag set to false and the number set to 0.
                SinabroSystem.Component.CurrentFileInformation = new FileInformation(SinabroSystem.Component.CurrentFile, SinabroSystem.PlayFormulaType.Standard, false, false, 0, false);
                SinabroSystem.Component.FileModifyToFileInformation();
                // The file's progress goes with it, so a new game copies the standard files again.
                string progressPath = SinabroSystem.Component.CustomerDirectoryPath + "\\" + SinabroSystem.Component.CurrentFile.ToString();
                // The recursive delete also removes the folder's contents, and the Exists check
                // skips the call when there is no folder, where Directory.Delete would throw.
                if (Directory.Exists(progressPath)) Directory.Delete(progressPath, true);

                UISystem.Component.EventOperation(UISystem.Type.FileSelect, UISystem.Type.FileOptionSelect, SinabroSystem.Component.CurrentFile, SinabroSystem.Component.CurrentPlayFormula, false);

                UISystem.Component.EventOperation(UISystem.Type.WriteOffCheck, false);
                break;
        }
    }
}
