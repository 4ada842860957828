/*
 * Watches the character body for collisions and trigger overlaps with tagged objects and calls
 * Damaged(false) on PlaySystem's current character when a rule matches. Collisions with either tag
 * set also update collisionCount, a readable count of tagged bodies currently touching, which
 * never drops below zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
    private static readonly HashSet<string> NormalCollisionTag = new HashSet<string>() { "Platform", "Obstacle", "PacketDevice" };
    private static readonly HashSet<string> InteractionCollisionTag = new HashSet<string>() { "Spike", "InteractionObstacle", "InteractionEnObstacle" };

    //소모광선들의 소모를 방지하기 위해, collisionCount를 따로 만듬
    private int collisionCount;

    public int CollisionCount
    {
        get
        {
            return collisionCount;
        }
    }


    private void Awake()
    {
        collisionCount = 0;
    }

    //Body 충돌 감지
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Interaction tags damage any character. Normal tags only add to the count, except that a
        // Dandelion is also damaged on contact.
        if (InteractionCollisionTag.Contains(collision.gameObject.tag))
        {
            collisionCount++;
            PlaySystem.Component.CurrentCharacterComponent.Damaged(false);
        }
        else if (NormalCollisionTag.Contains(collision.gameObject.tag))
        {
            collisionCount++;

            //민들레일 때 땅에 닿으면 피해 처리
            if (PlaySystem.Component.CurrentCharacterType == Player.CharacterType.Dandelion)
                PlaySystem.Component.CurrentCharacterComponent.Damaged(false);
        }
    }

    //Body 충돌 해제 감지
    private void OnCollisionExit2D(Collision2D collision)
    {
        //충돌 해제될 때만 카운트 - 1
        if (InteractionCollisionTag.Contains(collision.gameObject.tag) || NormalCollisionTag.Contains(collision.gameObject.tag))
        {
            // Clamped so an exit without a matching counted entry cannot leave a negative count.
            collisionCount--;

            if (collisionCount < 0)
            {
                collisionCount = 0;
            }
        }
    }

    //충돌 감지 트리거(장애물인지 감지하고 충돌시 처리해주는 부분)
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // && binds tighter than ||, so this reads as interaction tag, or normal tag with a Pink
        // character. For example, a Platform trigger damages only Pink.
        if (InteractionCollisionTag.Contains(collision.gameObject.tag) || (NormalCollisionTag.Contains(collision.gameObject.tag)) && PlaySystem.Component.CurrentCharacterType == Player.CharacterType.Pink)
        {
            PlaySystem.Component.CurrentCharacterComponent.Damaged(false);
        }
    }
}
