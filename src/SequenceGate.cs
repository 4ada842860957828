/*
 * A barrier that is solid and opaque whenever it is enabled. It becomes passable and dimmed, with
 * a flash, when SequenceCounter raises its completion event.
 */
using UnityEngine;

public class SequenceGate : MonoBehaviour
{
    SpriteRenderer GateSR;
    BoxCollider2D GateBC;
    
    void Awake()
    {
        GateSR = GetComponent<SpriteRenderer>();
        GateBC = GetComponent<BoxCollider2D>();
    }

    private void OnEnable()
    {
        GatePropertiesSetting(true);
    }

    public void SequenceCompleteNotice()
    {
        GatePropertiesSetting(false);

        ParticleSystem.ObstacleFlashEffect(transform.position, transform.localScale);
    }

    /// <summary>
    /// True sets the Obstacle tag, layer and sorting layer and enables the collider; false switches
    /// to EnObstacle, the default layer and a disabled collider.
    /// </summary>
    void GatePropertiesSetting(bool gateActiveConditionCheck)
    {
        if (gateActiveConditionCheck)
        {
            GateSR.color = ColorProperty.ActiveAlpha;

            gameObject.tag = "Obstacle";
            gameObject.layer = LayerMask.NameToLayer("Obstacle");
            GateSR.sortingLayerID = SortingLayer.NameToID("PlatformAndObstacle");

            GateBC.enabled = true;
        }
        else
        {
            GateSR.color = ColorProperty.SemiactiveAlpha;

            gameObject.tag = "EnObstacle";
            gameObject.layer = 0;
            GateSR.sortingLayerID = SortingLayer.NameToID("EnObstacle");

            GateBC.enabled = false;
        }
    }
}
