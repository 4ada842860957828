/*
 * Lights up while the player is inside its trigger and goes dark 0.2 seconds after the player
 * leaves.
 */
using UnityEngine;

public class IndicatorLight : MonoBehaviour
{
    #region Data
    private SpriteRenderer IndicatorLightSR;
    public Sprite ActiveSprite; //1 Sprite: active
    public Sprite UnactiveSprite; //0 Sprite: unactive
    private readonly float activeSession = 0.2f;
    #endregion

    #region Lifecycle
    void Awake()
    {
        IndicatorLightSR = GetComponent<SpriteRenderer>();
    }
    void OnEnable()
    {
        IndicatorLightSR.sprite = UnactiveSprite;
    }
    void OnDisable()
    {
        // Drops any switch-off still pending when the object is disabled; OnEnable shows the dark
        // sprite anyway.
        CancelInvoke("ChangeToUnactiveSprite");
    }
    #endregion

    #region Utility
    private void ChangeToUnactiveSprite()
    {
        IndicatorLightSR.sprite = UnactiveSprite;
    }
    #endregion

    #region Collision
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            IndicatorLightSR.sprite = ActiveSprite;
            // Re-entering before the delay runs out cancels the pending switch-off, so leaving and
            // returning within 0.2 s keeps the light on without a flicker.
            CancelInvoke("ChangeToUnactiveSprite");
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Invoke("ChangeToUnactiveSprite", activeSession);
        }
    }
    #endregion
}
