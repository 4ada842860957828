/*
 * A plate that is solid and fully drawn only while its PerceivePlateSuite has switched it on.
 * Awake registers its on and off handlers under its direction and axis, and every enable resets it
 * to the off state.
 */
using UnityEngine;

public class PerceivePlate : MonoBehaviour
{
    public Player.Direction perceiveDirection;
    public Player.Axis perceiveAxis;

    private SpriteRenderer PerceivePlateSR;
    private BoxCollider2D PerceivePlateBC;
    public SpriteRenderer PerceiveArrowSR;

    private void Awake()
    {
        PerceivePlateSR = GetComponent<SpriteRenderer>();
        PerceivePlateBC = GetComponent<BoxCollider2D>();
        // The suite must sit on this object's grandparent.
        transform.parent.parent.gameObject.GetComponent<PerceivePlateSuite>().PerceiveNoticeRegister(this);
    }

    private void OnEnable()
    {
        PlatePropertiesSetting(false);
    }

    public void PerceiveOnNotice()
    {
        PlatePropertiesSetting(true);
    }

    public void PerceiveOffNotice()
    {
        PlatePropertiesSetting(false);
    }

    private void PlatePropertiesSetting(bool plateActiveConditionCheck)
    {
        if (plateActiveConditionCheck)
        {
            PerceivePlateSR.color = ColorProperty.ActiveAlpha;
            gameObject.tag = "Obstacle";
            // When on, the plate joins the Obstacle layer and enables its collider, so it blocks
            // anything that collides or casts against that layer, such as LaserSurface's ray.
            gameObject.layer = LayerMask.NameToLayer("Obstacle");
            PerceivePlateSR.sortingLayerID = SortingLayer.NameToID("PlatformAndObstacle");
            PerceivePlateBC.enabled = true;

            PerceiveArrowSR.color = ColorProperty.ActiveAlpha;
            PerceiveArrowSR.sortingLayerID = SortingLayer.NameToID("VisualEffect");
        }
        else
        {
            PerceivePlateSR.color = ColorProperty.SemiactiveAlpha;
            gameObject.tag = "EnObstacle";
            // When off, it moves to the Default layer (0) and its collider is disabled.
            gameObject.layer = 0;
            PerceivePlateSR.sortingLayerID = SortingLayer.NameToID("EnObstacle");
            PerceivePlateBC.enabled = false;

            PerceiveArrowSR.color = ColorProperty.SemiactiveAlpha;
            PerceiveArrowSR.sortingLayerID = SortingLayer.NameToID("EnObstacleVisualEffect");
        }
    }
}
