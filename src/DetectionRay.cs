using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks players inside the trigger in entry order; PlayerTF is the earliest one still inside.
/// </summary>
public class DetectionRay : MonoBehaviour
{
    public Transform PlayerTF { get; set; }

    private static readonly HashSet<string> CollisionTag = 
        new HashSet<string>() { "Player" };
    private bool isDetect;
    public bool IsDetect => isDetect;
    private Queue<Transform> DetectedTransforms;

    private void Awake()
    {
        PlayerTF = null;
        isDetect = false;
        DetectedTransforms = new Queue<Transform>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (CollisionTag.Contains(collision.gameObject.tag))
        {
            if (DetectedTransforms.Count == 0)
            {
                PlayerTF = collision.gameObject.transform;
            }
            DetectedTransforms.Enqueue(collision.gameObject.transform);
            isDetect = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (CollisionTag.Contains(collision.gameObject.tag))
        {
            // Assumes exits come in the same order as entries, since the queue drops its oldest
            // transform whatever collider left.
            DetectedTransforms.Dequeue();
            if (DetectedTransforms.Count == 0)
            {
                PlayerTF = null;
            }
            else
            {
                PlayerTF = DetectedTransforms.Peek();
            }
            // Cleared on any exit even if others remain inside, so IsDetect can read false while
            // PlayerTF is still set.
            isDetect = false;
        }
    }
}
