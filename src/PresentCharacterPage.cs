/*
 * Marks a guide page as either the move-or-jump page or the skill page.
 */
using UnityEngine;

public class PresentCharacterPage : MonoBehaviour
{
    public enum PresentPageType { MoveOrJump, Skill }

    public PresentPageType pageType;
}
