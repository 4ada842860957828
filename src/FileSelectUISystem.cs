/*
 * Builds and drives the save-file list. Start binds each icon child to a file type.
 * EventOperation(bool) shows or hides the list, and EventOperation(object[]) redraws one icon
 * after its file is generated or written off. Closing the list reopens the initial menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class FileSelectUISystem : ParticularUISystem
{
    //----- 아이콘 목록이 들어가는 Transform ----- 
    public Transform IconListTransform;

    private GameObject FileWindow;

    private Dictionary<SinabroSystem.FileType, FileIcon> FileIcons;

    private void Awake()
    {
        FileWindow = transform.GetChild(0).gameObject;

        FileIcons = new Dictionary<SinabroSystem.FileType, FileIcon>();
    }

    private void Start()
    {
        FileIcon[] icons = new FileIcon[IconListTransform.childCount];

        if (icons.Length == 0)
        {
            Debug.Log("CharacterIconList has problem");
        }

        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = IconListTransform.GetChild(i).gameObject.GetComponent<FileIcon>();
        }        

        int index = 0;
        // Icons are paired with file types in the order Enum.GetValues returns them, skipping 공.
        // With values 공, X and Y, child 0 gets X and child 1 gets Y. Having fewer children than
        // remaining types throws IndexOutOfRangeException, and extra children stay unbound.
        foreach (SinabroSystem.FileType type in System.Enum.GetValues(typeof(SinabroSystem.FileType)))
        {
            if (type == SinabroSystem.FileType.공) continue;

            icons[index].OfferedFile = type;
            icons[index].InitializeIcon();
            FileIcons.Add(type, icons[index]);
            index++;
        }

        FileWindow.SetActive(false);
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
        // Expects args in this order: file type, play formula, then a bool that is true for
        // generate and false for write-off.
        SinabroSystem.FileType fileType = (SinabroSystem.FileType)args[0];
        SinabroSystem.PlayFormulaType playFomula = (SinabroSystem.PlayFormulaType)args[1];

        if ((bool)args[2])
        {
            FileIcons[fileType].ReflectGenerate(playFomula);
        }
        else
        {
            FileIcons[fileType].ReflectWriteOff();
        }
    }

    protected override void OffParticularUIEvent()
    {
        // The base handling runs first, and only then does the initial menu open.
        base.OffParticularUIEvent();

        UISystem.Component.EventOperation(UISystem.Type.InitialSelect, true);
    }

    private void SystemActive()
    {
        FileWindow.SetActive(true);

        SelectionInitialize();
    }

    private void SystemUnActive()
    {
        FileWindow.SetActive(false);
    }
}
