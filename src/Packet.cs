/*
 * A pooled projectile that returns itself to PacketCurator in one of two ways. It goes back twelve
 * seconds after activation, or when it hits a tagged object other than the one whose instance ID
 * is in RentlerID. A hit spawns three eruption effects at the impact point and, if the player was
 * hit, applies damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class Packet : MonoBehaviour
{
    static readonly HashSet<string> CollisionTag = new HashSet<string> { "Player", "Platform", "Obstacle", "InteractionObstacle", "Enemy"};

    static readonly float reservationTime = 12.0f;
    static readonly float collisionPositionWeight = 0.1f;

    public int RentlerID { get; set; }
    public PacketCurator.Rentler rentlerType { get; set; }

    public Rigidbody2D PacketRB { get; set; }
    public Transform PacketTF { get; set; }
    public SpriteRenderer PacketSR { get; set; }    

    private void Awake()
    {
        PacketRB = GetComponent<Rigidbody2D>();
        PacketTF = GetComponent<Transform>();
        PacketSR = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        Invoke("ReservationReturn", reservationTime);
    }

    /// <summary>
    /// Cancelling the pending return keeps a timer from an earlier rental from pulling the packet
    /// back during a later one.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke("ReservationReturn");
    }

    void ReservationReturn()
    {
        PacketCurator.ReturnPacket(GetComponent<Packet>());
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(CollisionTag.Contains(collision.gameObject.tag))
        {
            // Skips the object that fired the packet, compared by the instance ID of its
            // GameObject.
            if(RentlerID != collision.gameObject.GetInstanceID())
            {
                // The effects sit 0.1 units ahead along the direction of travel and spray back
                // against it, in the packet's own color.
                Vector3 PacketToCollisionVector = PacketRB.velocity.normalized;
                for (int i = 0; i < 3; i++)
                {
                    ParticleSystem.EruptionEffect(PacketTF.position + PacketToCollisionVector * collisionPositionWeight, PacketToCollisionVector * -1, PacketSR.color, 8.0f, 0.5f, 0.2f, 0.02f);
                }

                PacketCurator.ReturnPacket(GetComponent<Packet>());

                if (collision.gameObject.CompareTag("Player"))
                {
                    PlaySystem.Component.CurrentCharacterComponent.Damaged(false);
                }
                else if(collision.gameObject.CompareTag("Enemy"))
                {

                }
            }            
        }
    }
}
