/*
 * A character's guide window holding a move-or-jump page and a skill page, hidden at Awake and
 * shown again on every enable.
 */
using UnityEngine;
public class PresentCharacterWindow : MonoBehaviour
{
    public Player.CharacterType presentType;
    private PresentCharacterPage MoveOrJumpPage;
    private PresentCharacterPage SkillPage;

    private void Awake()
    {
        PresentCharacterPage t_Page;
        // Only the first two children are read, in any order; two pages of the same type leave the
        // other reference null.
        for (int i = 0; i < 2; i++) //page count normal 2
        {
            t_Page = transform.GetChild(i).gameObject.GetComponent<PresentCharacterPage>();
            if (t_Page.pageType == PresentCharacterPage.PresentPageType.MoveOrJump)
            {
                MoveOrJumpPage = t_Page;
            }
            else if (t_Page.pageType == PresentCharacterPage.PresentPageType.Skill)
            {
                SkillPage = t_Page;
            }
        }

        if (MoveOrJumpPage == null || SkillPage == null)
        {
            Debug.Log("Add page first");
        }

        // Page visibility is driven from OnEnable.
        MoveOrJumpPage.gameObject.SetActive(false);
        SkillPage.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        MoveOrJumpPage.gameObject.SetActive(true);
        SkillPage.gameObject.SetActive(true);
    }
}
