/*
 * Base for each keyboard-driven window that UISystem opens and closes by UISystem.Type. Only one
 * SelectOptionUI is highlighted at a time. SelectionInitialize moves the highlight to
 * BasicSelectOption, the arrow keys follow the option's neighbour links, Space unhighlights the
 * option and clicks it, and Escape asks UISystem to close this window's type. Subclasses supply
 * the three EventOperation overloads.
 */
using UnityEngine;

public abstract class ParticularUISystem : MonoBehaviour, ISelectableUI
{
    public UISystem.Type UISystemType;

    public bool isSelectable;

    public bool initialSelect;

    public SelectOptionUI BasicSelectOption;

    protected SelectOptionUI CurrentSelectOption;

    public void SelectionInitialize()
    {
        // The previous option is unhighlighted first, so two options never show the effect at
        // once. BasicSelectOption must be set, or the call below throws.
        if (CurrentSelectOption != null)
        {
            CurrentSelectOption.OffSelectEvent();
        }

        CurrentSelectOption = (BasicSelectOption);
        CurrentSelectOption.OnSelectEvent();
    }

    /// <summary>
    /// Highlights the current option again without moving the selection. It serves for when control
    /// comes back after the option's effect was turned off.
    /// </summary>
    public void ReSelection()
    {
        CurrentSelectOption.OnSelectEvent();
    }

    public abstract void EventOperation();
    public abstract void EventOperation(dynamic isChecking);
    public abstract void EventOperation(object[] args);

    public virtual void MoveOrClickSelection(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.LeftArrow:
                // A null neighbour means no move in that direction, and the highlight stays where
                // it is.
                if (CurrentSelectOption.LeftSelectOption == null)
                {
                    break;
                }

                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption = CurrentSelectOption.LeftSelectOption;
                CurrentSelectOption.OnSelectEvent();

                break;
            case KeyCode.RightArrow:
                if (CurrentSelectOption.RightSelectOption == null)
                {
                    break;
                }

                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption = CurrentSelectOption.RightSelectOption;
                CurrentSelectOption.OnSelectEvent();

                break;
            case KeyCode.DownArrow:
                if (CurrentSelectOption.DownSelectOption == null)
                {
                    break;
                }

                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption = CurrentSelectOption.DownSelectOption;
                CurrentSelectOption.OnSelectEvent();

                break;
            case KeyCode.UpArrow:
                if (CurrentSelectOption.UpSelectOption == null)
                {
                    break;
                }

                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption = CurrentSelectOption.UpSelectOption;
                CurrentSelectOption.OnSelectEvent();

                break;
            case KeyCode.Space:
                // The highlight is turned off before the click, so whatever the click opens starts
                // without it.
                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption.OnClickEvent();

                break;
            case KeyCode.Escape:
                OffParticularUIEvent();

                break;
        }
    }

    protected virtual void OffParticularUIEvent()
    {
        UISystem.Component.EventOperation(this.UISystemType, false);
    }
}
