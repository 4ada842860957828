/*
 * Contract for UI that initializes a selection and moves or clicks it per key.
 */
using UnityEngine;
public interface ISelectableUI
{
    void SelectionInitialize();
    void MoveOrClickSelection(KeyCode key);
}
