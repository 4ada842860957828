/*
 * Holds an array of sprites assigned to this Unity component.
 */
using UnityEngine;

public class PlayerSprites : MonoBehaviour
{
    public Sprite[] sprites;
}
