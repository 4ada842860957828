/*
 * Counts frames after activation and hands the strip back to PacketStripCurator once the count
 * passes moveCount, which the curator sets when it places the strip.
 */
using UnityEngine;

public class PacketStrip : MonoBehaviour
{
    public Rigidbody2D PacketStripRB { get; set; }
    public Transform PacketStripTF { get; set; }

    int currentMoveCount;
    public int moveCount { get; set; }

    private void Awake()
    {
        PacketStripRB = GetComponent<Rigidbody2D>();
        PacketStripTF = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        currentMoveCount = 0;
    }

    private void Update()
    {
        // With moveCount 300, the strip is returned on its 301st frame.
        currentMoveCount++;
        if(currentMoveCount > moveCount)
        {
            PacketStripCurator.ReturnPacketStrip(GetComponent<PacketStrip>());
            currentMoveCount = 0;
        }
    }
}
