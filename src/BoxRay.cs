/*
 * Works as a 2D trigger sensor. It records the instance IDs of overlapping objects whose tag is in
 * CollisionTag and reports Enter while at least one of them is still inside, switching to Exit
 * only when the last one leaves. The public type field is only a setting here; other code reads
 * RayState.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxRay : MonoBehaviour
{
    public enum RayType { Jump, Push, Land, Pint, Ceil };
    public enum RayOption { Enter, Exit };

    private static readonly HashSet<string> CollisionTag = new HashSet<string>() { "Platform", "Obstacle", "PacketDevice", "InteractionObstacle" };

    /// <summary>
    /// Stores instance IDs in a set, so an object that enters twice without leaving is stored once.
    /// </summary>
    private HashSet<int> CollisionObjectsID;

    public RayType type;

    private RayOption rayState;

    //외부 접근
    public RayOption RayState
    {
        get
        {
            return rayState;
        }
    }

    private void Awake()
    {
        CollisionObjectsID = new HashSet<int>();
        rayState = RayOption.Exit;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (CollisionTag.Contains(collision.gameObject.tag))
        {
            CollisionObjectsID.Add(collision.gameObject.GetInstanceID());
            rayState = RayOption.Enter;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Exits are matched by ID alone, so an untracked or untagged object leaving never changes
        // the state.
        int InstanceID = collision.gameObject.GetInstanceID();

        if (CollisionObjectsID.Contains(InstanceID))
        {
            CollisionObjectsID.Remove(InstanceID);

            //감지된 개체가 0개일 때만 Exit 상태로 전환
            if (CollisionObjectsID.Count <= 0)
            {
                rayState = RayOption.Exit;
            }
        }
    }
}
