/*
 * Scrolls two copies of a scenery sprite leftwards by 0.1 units each frame. Whenever the one in
 * front reaches x = 0, the other is moved to the right of it, so the backdrop repeats without a
 * gap.
 */
using UnityEngine;

public class InitialSceneCamera : MonoBehaviour
{
    public Transform[] Sceneries;
    private Vector2[] SceneriesPos;
    private float spriteXsize;
    private int currentIndex;
    private readonly float moveXsize = 0.1f;

    #region Lifecycle
    void Awake()
    {
        spriteXsize = Sceneries[0].gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        SceneriesPos = new Vector2[] {
            new Vector2(0.0f, 0.0f),
            new Vector2(spriteXsize, 0.0f)
        };
        // Only two positions exist, so Sceneries is expected to hold two transforms; a mismatch is
        // only logged.
        if (Sceneries.Length != SceneriesPos.Length)
            Debug.Log("Sprite and its pos length is different");
        for (int i = 0; i < Sceneries.Length; i++)
            Sceneries[i].position = SceneriesPos[i];
        currentIndex = 1;
    }
    void Update()
    {
        for (int i = 0; i < Sceneries.Length; i++)
        {
            // Rounding to one decimal keeps positions on a 0.1 grid, so x reaches exactly 0: with
            // a width of 20, after 200 frames the pair sits at -20 and 0, and the first is moved
            // back to 20.
            SceneriesPos[i].x = Mathf.Round((SceneriesPos[i].x - moveXsize) * 10.0f) * 0.1f;
            Sceneries[i].position = SceneriesPos[i];
        }
        if(SceneriesPos[currentIndex].x <= 0)
        {
            currentIndex = (++currentIndex) % SceneriesPos.Length;
            SceneriesPos[currentIndex].x = spriteXsize;
            Sceneries[currentIndex].position = SceneriesPos[currentIndex];
        }
    }
    #endregion
}
