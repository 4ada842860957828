/*
 * Marks a spot where the player can switch to one fixed character. Entering its trigger highlights
 * it and registers it with PlaySystem as the interaction object, and leaving clears both. When
 * InteractionEvent is called, the switch happens only if the current character is not jumping and
 * SkillUsePossible is false.
 */
using System;
using UnityEngine;

public class ChangePoint : MonoBehaviour, IInteractionableObject
{
    #region Information
    [SerializeField] private int cpID;
    public int ID { get { return cpID; } }
    private ChangePointInformation ChangePointInfo;
    public ChangePointInformation Information { get { return ChangePointInfo; } }
    public Player.CharacterType ChangeableCharacter { get { return ChangePointInfo.changeableCharacter; } }
    public SpriteRenderer CharacterSprite = null;
    #endregion

    #region Data
    private SpriteRenderer ChangePointSR;
    public Sprite NormalSprite; //0 Sprite: normal
    public Sprite ActiveSprite; //1 Sprite: active
    #endregion

    #region Lifecycle
    void Awake()
    {
        // A failed lookup is logged and falls back to a zero-filled record, because a no-argument
        // new on a struct does not run the constructor with optional parameters.
        try { ChangePointInfo = PlaySystem.Component.ServerComponent.Information.ChangePointsInfo[ID]; }
        catch(Exception) { Debug.Log("ID Match Error"); ChangePointInfo = new ChangePointInformation(); }

        ChangePointSR = GetComponent<SpriteRenderer>();
        // The marker is tinted with the colour of the character this point offers.
        CharacterSprite.color = Player.CharacterColor[ChangeableCharacter];
    }
    void OnEnable()
    {
        // Each enable starts from the normal sprite, whatever highlight was showing before the
        // object was turned off.
        ChangePointSR.sprite = NormalSprite;
    }
    #endregion

    #region Obligatory
    public void InteractionEvent()
    {
        if (!PlaySystem.Component.CurrentCharacterComponent.IsJumping &&
            !PlaySystem.Component.CurrentCharacterComponent.SkillUsePossible)
        {
            PlaySystem.Component.CharacterChange(ChangeableCharacter);
        }
    }
    #endregion

    #region Collision
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            ChangePointSR.sprite = ActiveSprite;
            PlaySystem.Component.RegisterOrClearInteractionObject(this, true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            ChangePointSR.sprite = NormalSprite;
            PlaySystem.Component.RegisterOrClearInteractionObject(this, false);
        }
    }
    #endregion
}

[Serializable]
public struct ChangePointInformation
{
    public Player.CharacterType changeableCharacter;
    public ChangePointInformation(Player.CharacterType changeableCharacter = Player.CharacterType.Skyblue)
    {
        this.changeableCharacter = changeableCharacter;
    }
}
