/*
 * Routes UI events to the child ParticularUISystem registered for each Type and exposes itself
 * through the static Component, set in Awake. Most overloads forward a payload to one system,
 * packing several values into an object array. The bool overload also keeps a stack of open
 * selectable systems: opening pushes and moves KeyReceiveSystem to UI input, closing pops and
 * either reselects the new top or returns input to play. KeyInteraction sends keys to the top of
 * that stack.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISystem : MonoBehaviour
{
    public enum Type { InitialCheck, InitialSelect, Setting, Credits, Language, FileSelect, FileOptionSelect, PlayFomulaSelect, WriteOffCheck, ServerSelect, SpecialServerOrOtherSelect, SpecialServerConditionCheck, PresentCharacter, IndicateMap, Notification, FileRecord, EscMenu, Timer, Deokdam, InclusiveChange, RecordCheck}

    public bool SelectAbort { get; set; }

    private Dictionary<Type, ParticularUISystem> SystemUIs;
    private Stack<ParticularUISystem> SelectableUIs;

    public static UISystem Component;

    private void Awake()
    {

        Component = this;

        SystemUIs = new Dictionary<Type, ParticularUISystem>();
        SelectableUIs = new Stack<ParticularUISystem>();

        ParticularUISystem t_UI;
        for (int i = 0; i< transform.childCount; i++)
        {
            t_UI = transform.GetChild(i).gameObject.GetComponent<ParticularUISystem>();
            // Children without a ParticularUISystem are skipped; a duplicate UISystemType makes
            // Add throw.
            if(t_UI ==  null) { continue; }

            SystemUIs.Add(t_UI.UISystemType, t_UI);
            // initialSelect systems start on the stack in child order, so the last such child is
            // on top.
            if(t_UI.initialSelect)
            {
                SelectableUIs.Push(t_UI);
            }
        }
    }

    public void EventOperation(Type type) // if it has argument, maybe use overload
    {
        SystemUIs[type].EventOperation();
    }
    public void EventOperation(Type type, dynamic arg)
    {
        SystemUIs[type].EventOperation(arg);
    }
    public void EventOperation(Type type, object[] args)
    {
        SystemUIs[type].EventOperation(args);
    }

    public void EventOperation(Type type, bool UIOn)
    {
        // An unregistered type only logs and gives the current top its selection back.
        if(!SystemUIs.ContainsKey(type))
        {
            Debug.Log("Add UI of this type first");
            if(SelectableUIs.Count > 0)
            {
                SelectableUIs.Peek().ReSelection();
            }

            return;
        }

        if(SystemUIs[type].isSelectable)
        {
            if(SystemUIs[type].BasicSelectOption == null)
            {
                Debug.Log("BasicSelectOption is empty");
            }

            if(UIOn)
            {
                // Opening the same system twice pushes it twice.
                SelectableUIs.Push(SystemUIs[type]);
                KeyReceiveSystem.Type = KeyReceiveSystem.ReceiveType.UI;
            }
            else
            {
                if(SelectableUIs.Count <= 0)
                {
                    Debug.Log("SelectableUIs is empty");
                }
                else if(SelectableUIs.Peek().UISystemType != type)
                {
                    Debug.Log("SelectableUIs of peek is not same type");
                }
                else
                {
                    SelectableUIs.Pop();
                }

                if(SelectableUIs.Count <= 0)
                {
                    KeyReceiveSystem.Type = KeyReceiveSystem.ReceiveType.Play;
                }
                else
                {
                    SelectableUIs.Peek().ReSelection();
                }
            }
        }
        // Forwarded for every registered type, selectable or not.
        SystemUIs[type].EventOperation(UIOn);
    }

    public void EventOperation(Type type1, Type type2, SinabroSystem.FileType fileType, SinabroSystem.PlayFormulaType playFomulaType, bool isGenerate)
    {
        // Both systems get the file type and generate flag; only the first gets the play formula.
        SystemUIs[type1].EventOperation(new object[] { fileType, playFomulaType, isGenerate });
        SystemUIs[type2].EventOperation(new object[] { fileType, isGenerate });
    }

    public void EventOperation(Type type, NotificationUISystem.NotificationType notifycationType)
    {
        SystemUIs[type].EventOperation(notifycationType);
    }
    public void EventOperation(Type type, NotificationUISystem.NotificationType notifycationType, Vector2 position)
    {
        SystemUIs[type].EventOperation(new object[]{ notifycationType, position });
    }

    public void EventOperation(Type type, int counterID, int maxSequenceOnCount, TextAnchor alignmentType)
    {
        SystemUIs[type].EventOperation(new object[] { counterID, maxSequenceOnCount, alignmentType });
    }

    public void KeyInteraction(KeyCode key)
    {
        // While SelectAbort is set, keys reach no UI.
        if(SelectableUIs.Count > 0 && !SelectAbort)
        {
            SelectableUIs.Peek().MoveOrClickSelection(key);
        }
    }
}
