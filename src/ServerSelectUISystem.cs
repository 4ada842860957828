/*
 * Runs the server selection map and keeps the highlighted ServerIcon centred by sliding the icon
 * list toward it each frame. Awake starts the highlight on the icon of ServerSystem's current
 * server. MoveOrClickSelection repeats the base navigation but retargets the slide after each
 * move. Escape hands control to the SpecialServerOrOtherSelect window instead of closing this one,
 * and EventOperation with an argument only re-highlights the current icon.
 */
using UnityEngine;

public class ServerSelectUISystem : ParticularUISystem
{
    /// <summary>
    /// Awake overwrites this with the first child's RectTransform, so an inspector value is not
    /// kept.
    /// </summary>
    public RectTransform ServerIconListTransform;

    /// <summary>
    /// The RectTransform of the highlighted icon; it is replaced after every successful move.
    /// </summary>
    private RectTransform TargetTransform;

    /// <summary>
    /// The fraction of the remaining distance covered each frame.
    /// </summary>
    private readonly float moveWeight = 0.2f;

    void Awake()
    {
        ServerIconListTransform = transform.GetChild(0).gameObject.GetComponent<RectTransform>();

        // If no icon matches the current server, BasicSelectOption keeps its inspector value.
        ServerIcon[] Icons = transform.GetComponentsInChildren<ServerIcon>();

        foreach (ServerIcon Icon in Icons)
        {
            if (Icon.currentServer == ServerSystem.Component.CurrentServer)
            {
                BasicSelectOption = Icon.gameObject.GetComponent<SelectOptionUI>();
                break;
            }
        }

        SelectionInitialize();
        TargetTransform = CurrentSelectOption.gameObject.GetComponent<RectTransform>();

        // The list is placed at once, at the negated position Update eases toward, so the first
        // frame does not start far away.
        ServerIconListTransform.anchoredPosition = TargetTransform.anchoredPosition * -1;
    }

    /// <summary>
    /// Each frame covers 20% of the gap to the target, so the slide slows as it arrives. Example:
    /// with the list at (0, 0) and the icon at (300, -120), the target is (-300, 120). The list
    /// reaches (-60, 24) after one frame and (-108, 43.2) after two.
    /// </summary>
    private void Update()
    {
        ServerIconListTransform.anchoredPosition = Vector3.Lerp(ServerIconListTransform.anchoredPosition, TargetTransform.anchoredPosition * -1, moveWeight);
    }

    public override void MoveOrClickSelection(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.LeftArrow:
                if (CurrentSelectOption.LeftSelectOption == null)
                {
                    break;
                }

                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption = CurrentSelectOption.LeftSelectOption;
                CurrentSelectOption.OnSelectEvent();

                TargetTransform = CurrentSelectOption.gameObject.GetComponent<RectTransform>();
                break;
            case KeyCode.RightArrow:
                if (CurrentSelectOption.RightSelectOption == null)
                {
                    break;
                }

                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption = CurrentSelectOption.RightSelectOption;
                CurrentSelectOption.OnSelectEvent();

                TargetTransform = CurrentSelectOption.gameObject.GetComponent<RectTransform>();
                break;
            case KeyCode.DownArrow:
                if (CurrentSelectOption.DownSelectOption == null)
                {
                    break;
                }

                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption = CurrentSelectOption.DownSelectOption;
                CurrentSelectOption.OnSelectEvent();

                TargetTransform = CurrentSelectOption.gameObject.GetComponent<RectTransform>();
                break;
            case KeyCode.UpArrow:
                if (CurrentSelectOption.UpSelectOption == null)
                {
                    break;
                }

                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption = CurrentSelectOption.UpSelectOption;
                CurrentSelectOption.OnSelectEvent();

                TargetTransform = CurrentSelectOption.gameObject.GetComponent<RectTransform>();
                break;
            case KeyCode.Space:
                CurrentSelectOption.OffSelectEvent();
                CurrentSelectOption.OnClickEvent();

                break;
            case KeyCode.Escape:
                OffParticularUIEvent();
                break;
        }
    }

    /// <summary>
    /// The icon is unhighlighted before handing over, because this window is not closed here.
    /// </summary>
    protected override void OffParticularUIEvent()
    {
        CurrentSelectOption.OffSelectEvent();
        UISystem.Component.EventOperation(UISystem.Type.SpecialServerOrOtherSelect, true);
    }

    public override void EventOperation()
    {

    }

    /// <summary>
    /// The argument is ignored, and this call only restores the highlight.
    /// </summary>
    public override void EventOperation(dynamic arg)
    {
        ReSelection();
    }

    public override void EventOperation(object[] args)
    {

    }
}
