/*
 * Marks a spot that opens the InclusiveChange interface rather than switching to one set
 * character. It highlights and registers with PlaySystem while the player is inside its trigger.
 * InteractionEvent opens the interface only when the character is not jumping, SkillUsePossible is
 * false and the interface is not already open.
 */
using UnityEngine;

public class InclusiveChangePoint : MonoBehaviour, IInteractionableObject
{
    #region Data
    private SpriteRenderer InclusiveChangePointSR;
    public Sprite NormalSprite; //0 Sprite: normal
    public Sprite ActiveSprite; //1 Sprite: active
    #endregion

    #region Lifecycle
    void Awake()
    {
        InclusiveChangePointSR = GetComponent<SpriteRenderer>();
    }
    void OnEnable()
    {
        // Every enable resets the marker to the normal sprite.
        InclusiveChangePointSR.sprite = NormalSprite;
    }
    #endregion

    #region Obligatory
    public void InteractionEvent()
    {
        if (!PlaySystem.Component.CurrentCharacterComponent.IsJumping &&
            !PlaySystem.Component.CurrentCharacterComponent.SkillUsePossible && !InclusiveChangeUISystem.OnActive)
        {
            UISystem.Component.EventOperation(UISystem.Type.InclusiveChange, true);
        }
    }
    #endregion

    #region Collision
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            InclusiveChangePointSR.sprite = ActiveSprite;
            PlaySystem.Component.RegisterOrClearInteractionObject(this, true);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            InclusiveChangePointSR.sprite = NormalSprite;
            PlaySystem.Component.RegisterOrClearInteractionObject(this, false);
        }
    }
    #endregion
}
