/*
 * Blocks a passage until every lamp that shares its parent is lit at the same time. Awake counts
 * those lamps and hands itself to each one through GateNotify, so their lit and unlit events reach
 * LampOnNotice and LampOffNotice. The gate opens, becoming dimmed and passable, when the lit count
 * reaches the total.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    SpriteRenderer GateSR;
    BoxCollider2D GateBC;

    public int AllLampCount { get; set; }
    int onLampCount;
    
    bool gateOpen;
    public bool GateOpen { get { return gateOpen; } }
    
    void Awake()
    {
        GateSR = GetComponent<SpriteRenderer>();
        GateBC = GetComponent<BoxCollider2D>();

        // Only lamps on active objects under the gate's parent are found, so inactive lamps are
        // not part of the total.
        Lamp[] allLamps = transform.parent.GetComponentsInChildren<Lamp>();
        AllLampCount = allLamps.Length;
        for(int i=0; i<allLamps.Length; i++)
        {
            allLamps[i].GateNotify(this);
        }
    }

    private void OnEnable()
    {
        GatePropertiesSetting(false);
        onLampCount = 0;
    }

    public void LampOnNotice()
    {
        onLampCount++;

        // The test is equality: with three lamps, the third lit notice opens the gate.
        if(onLampCount == AllLampCount)
        {
            GatePropertiesSetting(true);
        }
    }

    public void LampOffNotice()
    {
        onLampCount--;

        if (onLampCount < 0)
        {
            Debug.Log("Lamp count is not valid");
        }
    }

    void GatePropertiesSetting(bool gateOpenConditionCheck)
    {
        if (gateOpenConditionCheck)
        {
            gateOpen = true;

            GateSR.color = ColorProperty.SemiactiveAlpha;

            gameObject.tag = "EnObstacle";
            gameObject.layer = 0;
            GateSR.sortingLayerID = SortingLayer.NameToID("EnObstacle");

            GateBC.enabled = false;
        }
        else
        {
            gateOpen = false;

            GateSR.color = ColorProperty.ActiveAlpha;

            gameObject.tag = "Obstacle";
            gameObject.layer = LayerMask.NameToLayer("Obstacle");
            GateSR.sortingLayerID = SortingLayer.NameToID("PlatformAndObstacle");

            GateBC.enabled = true;
        }
    }
}
