/*
 * Runs the popup that lists what can be done with the chosen save file. Awake takes the window and
 * creates the option dictionary. Start fills the dictionary from the button children and hides the
 * window. Opening shows the file name, then shows only Generate for an unused file, or WriteOn and
 * WriteOff for a used one, and resets the selection. EventOperation(object[]) makes the same
 * button choice from a flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FileOptionSelectUISystem : ParticularUISystem
{
    public Text FileTypeText;
    public Transform ButtonListTransform;

    private GameObject FileOptionSelecttWindow;

    private Dictionary<FileOptionSelectWindowButton.Option, FileOptionSelectWindowButton> FileOptionSelectWindowButtons;

    private void Awake()
    {
        FileOptionSelecttWindow = transform.GetChild(0).gameObject;

        FileOptionSelectWindowButtons = new Dictionary<FileOptionSelectWindowButton.Option, FileOptionSelectWindowButton>();
    }
    
    private void Start()
    {
        FileOptionSelectWindowButton temp;
        
        // Each child needs a FileOptionSelectWindowButton with its own option. A repeated option
        // makes Dictionary.Add throw, and a child without the component throws when temp.option is
        // read.
        for (int i = 0; i < ButtonListTransform.childCount; i++)
        {
            temp = ButtonListTransform.GetChild(i).gameObject.GetComponent<FileOptionSelectWindowButton>();
            FileOptionSelectWindowButtons.Add(temp.option, temp);
        }

        FileOptionSelecttWindow.SetActive(false);
    }

    public override void EventOperation()
    {
        
    }

    public override void EventOperation(object arg)
    {
        if ((bool)arg)
        {
            SystemActive();
        }
        else
        {
            SystemUnActive();
        }
    }

    public override void EventOperation(object[] args)
    {
        // args[1] is cast to bool. True picks the used-file buttons, and false picks the
        // Generate-only set.
        if ((bool)args[1])
        {
            SetActiveButton(false, true, true);
        }
        else
        {
            SetActiveButton(true, false, false);
        }

        SelectionInitialize();
    }

    //버튼 활성화
    private void SetActiveButton(bool on1, bool on2, bool on3)
    {
        FileOptionSelectWindowButtons[FileOptionSelectWindowButton.Option.Generate].gameObject.SetActive(on1);
        FileOptionSelectWindowButtons[FileOptionSelectWindowButton.Option.WriteOn].gameObject.SetActive(on2);
        FileOptionSelectWindowButtons[FileOptionSelectWindowButton.Option.WriteOff].gameObject.SetActive(on3);

        // The first visible button becomes the default selection. Both callers set it before
        // SelectionInitialize runs.
        BasicSelectOption = on1 ? FileOptionSelectWindowButtons[FileOptionSelectWindowButton.Option.Generate] : FileOptionSelectWindowButtons[FileOptionSelectWindowButton.Option.WriteOn];
    }
    
    private void SystemActive()
    {
        FileOptionSelecttWindow.SetActive(true);

        FileTypeText.text = SinabroSystem.FileName[SinabroSystem.Component.CurrentFile];

        if (SinabroSystem.Component.CurrentFileInformation.isUsing)
        {
            SetActiveButton(false, true, true);
        }
        else
        {
            SetActiveButton(true, false, false);
        }

        SelectionInitialize();
    }

    private void SystemUnActive()
    {
        FileOptionSelecttWindow.SetActive(false);
    }
}
