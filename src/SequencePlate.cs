/*
 * One numbered step of a sequence puzzle, driven by the SequenceCounter on its parent. The counter
 * calls RpAwake before anything else, then sets SequenceOn and the colors. When the player or a
 * packet enters the plate while it is on, the plate asks the counter to advance.
 */
using UnityEngine;

public class SequencePlate : MonoBehaviour
{
    SpriteRenderer SequencePlateSR;
    public SpriteRenderer SequenceCountSR;

    public bool SequenceOn { get; set; }

    public int sequence;
    public int maxSequenceOnCount;

    public void RpAwake()
    {
        SequencePlateSR = GetComponent<SpriteRenderer>();
    }

    public void SequenceOnNotice()
    {
        PlatePropertiesSetting(true);

        ParticleSystem.ObstacleFlashEffect(transform.position, transform.localScale);
    }

    public void SequenceOffNotice()
    {
        PlatePropertiesSetting(false);
    }

    void PlatePropertiesSetting(bool plateActiveConditionCheck)
    {
        if (plateActiveConditionCheck)
        {
            SequencePlateSR.color = new Color(255, 255, 255, 255) / 255.0f;
            SequenceCountSR.color = new Color(255, 255, 255, 255) / 255.0f;
        }
        else
        {
            // Off uses the same white at alpha 80/255, about 0.31, for both the plate and its
            // count.
            SequencePlateSR.color = new Color(255, 255, 255, 80) / 255.0f;
            SequenceCountSR.color = new Color(255, 255, 255, 80) / 255.0f;
        }
    }

    public void SequenceCountReflect(Sprite CountSprite)
    {
        SequenceCountSR.sprite = CountSprite;
    }

    public void StartIndicate()
    {
        // Called after SequenceOnNotice on the first plate, replacing its white with this tint;
        // FinishIndicate does the same for the last plate.
        SequencePlateSR.color = new Color(128, 128, 255, 255) / 255.0f;
        SequenceCountSR.color = new Color(128, 128, 255, 255) / 255.0f;
    }

    public void FinishIndicate()
    {
        SequencePlateSR.color = new Color(255, 128, 128, 255) / 255.0f;
        SequenceCountSR.color = new Color(255, 128, 128, 255) / 255.0f;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("Packet"))
        {
            if(SequenceOn)
            {
                transform.parent.gameObject.GetComponent<SequenceCounter>().SequenceProgress();
            }
        }
    }
}
