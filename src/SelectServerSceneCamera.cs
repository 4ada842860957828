/*
 * Calls PacketStripCurator.ArrangePacketStrip at random frame intervals.
 */
using UnityEngine;

public class SelectServerSceneCamera : MonoBehaviour
{
    private int arrangeCount;
    private int currentArrangeCount;
    private readonly int arrangeMinCount = 80;
    private readonly int arrangeMaxCount = 120;

    void Awake()
    {
        // Integer Random.Range excludes the maximum, so the interval is 80 to 119 frames. The call
        // fires on the frame the counter first exceeds it, such as frame 81 for an interval of 80.
        arrangeCount = Random.Range(arrangeMinCount, arrangeMaxCount);
        currentArrangeCount = 0;
    }

    void Update()
    {
        TryArrangePacketStrip();
    }

    private void TryArrangePacketStrip()
    {
        currentArrangeCount++;
        if(currentArrangeCount > arrangeCount)
        {
            PacketStripCurator.ArrangePacketStrip();
            arrangeCount = Random.Range(arrangeMinCount, arrangeMaxCount);
            currentArrangeCount = 0;
        }
    }
}
