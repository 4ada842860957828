/*
 * Base for a selectable option. Four neighbour links give arrow-key navigation, with null meaning
 * no neighbour, and Awake unhighlights the option so every option starts plain.
 */
using UnityEngine;

public abstract class SelectOptionUI : MonoBehaviour
{
    public SelectOptionUI LeftSelectOption;
    public SelectOptionUI RightSelectOption;
    public SelectOptionUI DownSelectOption;
    public SelectOptionUI UpSelectOption;

    public abstract void OnSelectEvent();
    public abstract void OffSelectEvent();
    public abstract void OnClickEvent();

    protected virtual void Awake()
    {
        OffSelectEvent();
    }
}
