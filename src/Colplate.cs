/*
 * Runs a temporary platform that a switch turns solid and that fades away after the player lands
 * on it. ColplateActive, called from a switch, makes the plate solid and arms it. The first player
 * contact then starts a countdown in physics steps, shown by a shrinking bar. When the countdown
 * runs out, the plate goes back to a passable, dimmed state. OnEnable resets the flags, the count
 * and the bar, so a re-enabled plate starts passable.
 */
using System.Collections.Generic;
using UnityEngine;

public class Colplate : MonoBehaviour
{
    static readonly HashSet<string> CollisionTag = new HashSet<string> { "Player" };
        
    SpriteRenderer ColplateSR;
    BoxCollider2D ColplateBC;

    public Transform BarTransform;
    Vector2 originBarScale;
    public int maxPlateColCount;
    /// <summary>
    /// Zero means no countdown is running; from 1 upward it counts physics steps since the
    /// countdown began.
    /// </summary>
    int currentPlateColCount;

    /// <summary>
    /// True while the plate is solid but not yet stepped on, so a second switch press returns early
    /// instead of flashing it again.
    /// </summary>
    bool plateInitialActive;
    bool playerOn = false;

    void Awake()
    {
        ColplateSR = GetComponent<SpriteRenderer>();
        ColplateBC = GetComponent<BoxCollider2D>();

        originBarScale = BarTransform.localScale;
    }

    private void OnEnable()
    {
        currentPlateColCount = 0;
        BarTransform.localScale = new Vector2(originBarScale.x, originBarScale.y);
        BarTransform.gameObject.SetActive(false);

        plateInitialActive = false;

        playerOn = false;
        ColplatePropertiesSetting(false);
    }

    private void FixedUpdate()
    {
        if(currentPlateColCount > 0)
        {
            currentPlateColCount++;
            // The bar width falls linearly: with maxPlateColCount 50, count 2 leaves 49/50 of the
            // width and count 50 leaves 1/50. At 51 the plate switches off.
            BarTransform.localScale = new Vector2(originBarScale.x * (maxPlateColCount - currentPlateColCount + 1) / maxPlateColCount, originBarScale.y);

            if (currentPlateColCount > maxPlateColCount)
            {
                currentPlateColCount = 0;
                BarTransform.gameObject.SetActive(false);

                ColplatePropertiesSetting(false);
            }
        }
    }

    public void ColplateActive()
    {
        if(plateInitialActive)
        {
            return;
        }

        // If the player is already standing on the solid plate, the press only restarts its
        // countdown instead of arming it again.
        if (playerOn)
        {
            currentPlateColCount = 1;
        }
        else
        {
            currentPlateColCount = 0;
            BarTransform.gameObject.SetActive(false);

            ColplatePropertiesSetting(true);
            plateInitialActive = true;

            ParticleSystem.ObstacleFlashEffect(transform.position, transform.localScale);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (CollisionTag.Contains(collision.gameObject.tag))
        {
            if(plateInitialActive)
            {
                currentPlateColCount = 1;
                BarTransform.gameObject.SetActive(true);
                plateInitialActive = false;
            }
            playerOn = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (CollisionTag.Contains(collision.gameObject.tag))
        {
            playerOn = false;
        }
    }

    void ColplatePropertiesSetting(bool colplateActiveConditionCheck)
    {
        if (colplateActiveConditionCheck)
        {
            ColplateSR.color = ColorProperty.ActiveAlpha;

            gameObject.tag = "Obstacle";
            gameObject.layer = LayerMask.NameToLayer("Obstacle");
            ColplateSR.sortingLayerID = SortingLayer.NameToID("PlatformAndObstacle");

            ColplateBC.enabled = true;
        }
        else
        {
            ColplateSR.color = ColorProperty.SemiactiveAlpha;

            gameObject.tag = "EnObstacle";
            gameObject.layer = 0;
            ColplateSR.sortingLayerID = SortingLayer.NameToID("EnObstacle");

            ColplateBC.enabled = false;
        }
    }
}
