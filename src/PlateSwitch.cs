/*
 * A floor switch that calls ColplateActive on every Colplate under its parent when the player
 * enters it. It shows the active sprite until 0.2 seconds after the player leaves.
 */
using UnityEngine;

public class PlateSwitch : MonoBehaviour
{
    SpriteRenderer PlateSwitchSR;
    public Sprite ActiveSprite;
    public Sprite UnactiveSprite;

    readonly float activeSession = 0.2f;

    delegate void ColplateActiveFunction();
    event ColplateActiveFunction ColplateActive;

    private void Awake()
    {
        PlateSwitchSR = GetComponent<SpriteRenderer>();

        Colplate[] allColplates = transform.parent.GetComponentsInChildren<Colplate>();
        for(int i=0; i < allColplates.Length; i++)
        {
            ColplateActive += allColplates[i].ColplateActive;
        }
    }

    private void OnEnable()
    {
        PlateSwitchSR.sprite = UnactiveSprite;
    }

    private void OnDisable()
    {
        // Drops any pending revert; OnEnable resets the sprite when the switch comes back.
        CancelInvoke("ChangeToUnactiveSprite");
    }

    void ChangeToUnactiveSprite()
    {
        PlateSwitchSR.sprite = UnactiveSprite;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            PlateSwitchSR.sprite = ActiveSprite;
            // A re-entry within the 0.2 seconds cancels the pending revert, so the sprite stays
            // active.
            CancelInvoke("ChangeToUnactiveSprite");
            ColplateActive();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Invoke("ChangeToUnactiveSprite", activeSession);
        }
    }
}
