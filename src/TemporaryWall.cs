/*
 * A wall that starts solid on enable unless beforeWallUnactive is set, and that a packet can open.
 * The first packet to enter its trigger while it is solid makes the wall passable and dimmed, goes
 * back to the pool and sets off a flash.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TemporaryWall : MonoBehaviour
{
    SpriteRenderer TemporaryWallSR;
    BoxCollider2D TemporaryWallBC;

    public bool beforeWallUnactive;
    /// <summary>
    /// Mirrors the solid state, so once the wall is open later packets are left alone.
    /// </summary>
    bool wallActive;
    
    void Awake()
    {
        TemporaryWallSR = GetComponent<SpriteRenderer>();
        TemporaryWallBC = GetComponent<BoxCollider2D>();
    }
    private void OnEnable()
    {
        // The wall stays open until it is disabled and enabled again, since only OnEnable can make
        // it solid.
        if (!beforeWallUnactive)
        {
            WallPropertiesSetting(true);
        }
        else
        {
            WallPropertiesSetting(false);
        }
    }

    void WallPropertiesSetting(bool wallActiveConditionCheck)
    {
        if (wallActiveConditionCheck)
        {
            TemporaryWallSR.color = ColorProperty.ActiveAlpha;

            gameObject.tag = "Obstacle";
            gameObject.layer = LayerMask.NameToLayer("Obstacle");
            TemporaryWallSR.sortingLayerID = SortingLayer.NameToID("PlatformAndObstacle");

            TemporaryWallBC.enabled = true;
            wallActive = true;
        }
        else
        {
            TemporaryWallSR.color = ColorProperty.SemiactiveAlpha;

            gameObject.tag = "EnObstacle";
            gameObject.layer = 0;
            TemporaryWallSR.sortingLayerID = SortingLayer.NameToID("EnObstacle");

            TemporaryWallBC.enabled = false;
            wallActive = false;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Packet") && wallActive)
        {
            WallPropertiesSetting(false);

            PacketCurator.ReturnPacket(collision.gameObject.GetComponent<Packet>());

            ParticleSystem.ObstacleFlashEffect(transform.position, transform.localScale);
        }
    }
}
