/*
 * Tracks which Player-tagged colliders are inside this trigger and exposes one of them as the
 * target. Entries are kept in arrival order, so PlayerTF is the first to enter and, after it
 * leaves, the oldest one still inside; IsDetect is true exactly while the list is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectionRay : MonoBehaviour
{
    public Transform PlayerTF { get; set; }

    private static readonly HashSet<string> CollisionTag = 
        new HashSet<string>() { "Player" };
    private bool isDetect;
    public bool IsDetect => isDetect;
    private List<Transform> DetectedTransforms;

    private void Awake()
    {
        PlayerTF = null;
        isDetect = false;
        DetectedTransforms = new List<Transform>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (CollisionTag.Contains(collision.gameObject.tag))
        {
            // Only the first entry sets the target, so later arrivals don't take it over.
            if (DetectedTransforms.Count == 0)
            {
                PlayerTF = collision.gameObject.transform;
            }
            DetectedTransforms.Add(collision.gameObject.transform);
            isDetect = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (CollisionTag.Contains(collision.gameObject.tag))
        {
            DetectedTransforms.Remove(collision.gameObject.transform);
            if (DetectedTransforms.Count == 0)
            {
                PlayerTF = null;
            }
            else
            {
                PlayerTF = DetectedTransforms[0];
            }
            isDetect = DetectedTransforms.Count > 0;
        }
    }
}
