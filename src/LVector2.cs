/*
 * Serializable two-float vector whose constructor arguments default to zero.
 */
using UnityEngine;

[System.Serializable]
public struct LVector2
{
    public float x;
    public float y;

    public LVector2(float x = 0, float y = 0)
    {
        this.x = x;
        this.y = y;
    }
}
