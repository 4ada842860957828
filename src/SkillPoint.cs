/*
 * Allows skill use while the player stands in any skill point.
 */
using UnityEngine;

public class SkillPoint : MonoBehaviour
{
    private SpriteRenderer SkillPointSR;

    public Sprite ActiveSprite;
    public Sprite UnactiveSprite;

    /// <summary>
    /// Shared by all skill points: entering A then B makes 2, and leaving A leaves 1, so skills
    /// stay allowed. Leaving B brings it to 0 and turns them off.
    /// </summary>
    private static int dupCount = 0;

    private void Awake()
    {
        SkillPointSR = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        // Enabling resets only the sprite, not the shared count.
        SkillPointSR.sprite = UnactiveSprite;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            PlaySystem.Component.CurrentCharacterComponent.SkillUsePossible = true;
            SkillPointSR.sprite = ActiveSprite;
            dupCount++;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            dupCount--;
            if (dupCount <= 0)
            {
                PlaySystem.Component.CurrentCharacterComponent.SkillUsePossible = false;
            }
            SkillPointSR.sprite = UnactiveSprite;
        }
    }
}
