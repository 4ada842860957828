/*
 * Raises PresentSkillActive each time the player enters any ray. PresentSkillUnactive fires only
 * once the player has left every ray, tracked by a counter shared by all rays.
 */
using UnityEngine;

public class PresentSkillRay : MonoBehaviour
{
    public delegate void PresentSkillActiveFuntion();
    public static event PresentSkillActiveFuntion PresentSkillActive;

    public delegate void PresentSkillUnactiveFuntion();
    public static event PresentSkillUnactiveFuntion PresentSkillUnactive;

    private static int dupCount = 0;
    public static int DupCount { get { return dupCount; } }

    #region Trigger
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            dupCount++;
            if(PresentSkillActive != null)
            {
                PresentSkillActive();
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            dupCount--;
            // With overlapping rays: enter A gives 1, enter B gives 2, leave A gives 1 with no
            // event, and leave B gives 0 and raises the event.
            if (dupCount <= 0 && PresentSkillUnactive != null)
            {
                PresentSkillUnactive();
            }
        }
    }
    #endregion
}
