/*
 * Shared base for laser pads, holding their sprites, laser object, arrow and configured direction;
 * an overriding Awake must call base.Awake before using LaserLaunchPadSR.
 */
using UnityEngine;

public class LaserLaunchPad : MonoBehaviour
{
    public Sprite NormalSprite;
    public Sprite ActiveSprite;

    public GameObject LaserSurfaceObject;
    public Transform LaserArrowTransform;

    public Player.Direction rayDirection;
    public Player.Axis rayAxis;

    protected SpriteRenderer LaserLaunchPadSR;

    protected virtual void Awake()
    {
        LaserLaunchPadSR = GetComponent<SpriteRenderer>();
    }
}
