/*
 * Pools strips and launches them across the play area from a random side. ArrangePacketStrip picks
 * a direction of -1 or 1 and an X or Y axis, then takes a strip from the queue or instantiates
 * one. It places the strip behind the center on the chosen axis with a random offset on the other,
 * and sets its rotation, velocity and frame budget. ReturnPacketStrip parks a strip at z = -12,
 * deactivates it and queues it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Player;

public class PacketStripCurator : MonoBehaviour
{
    static PacketStripCurator ThisComponent;

    public GameObject PacketStripModel;
    Queue<PacketStrip> PacketStripQueue;

    static readonly float packetStripVelocity = 8.0f;
    static readonly float packetStripMoveDistance = 40.0f;
    static int packetStripMoveCount;

    static readonly Vector3 returnPosition = new Vector3(0, 0, -12);

    /// <summary>
    /// A shared scratch vector, reused for the position and then the rotation within each call.
    /// </summary>
    static Vector3 SpareVector;

    private void Awake()
    {
        ThisComponent = this;

        // Travel time in whole seconds is turned into frames: 40 / 8 rounds to 5, so the budget is
        // 5 × SinabroSystem.FrameRate.
        packetStripMoveCount = (int)Mathf.Round(packetStripMoveDistance / packetStripVelocity) * SinabroSystem.FrameRate;

        SpareVector = Vector3.zero;
        InitQueue();
    }

    void InitQueue()
    {
        PacketStrip[] allPacketStrips = GetComponentsInChildren<PacketStrip>();
        for (int i = 0; i < allPacketStrips.Length; i++)
        {
            allPacketStrips[i].gameObject.SetActive(false);
        }
        PacketStripQueue = new Queue<PacketStrip>(allPacketStrips);
    }

    PacketStrip CreatePacketStrip()
    {
        return Instantiate(PacketStripModel, transform).GetComponent<PacketStrip>();
    }

    public static void ArrangePacketStrip()
    {
        Direction randomDirection = (Direction)((Random.Range(0, 2) == 0) ? -1 : 1);
        Axis randomAxis = (Axis)((Random.Range(0, 2) == 0) ? 0 : 1);

        PacketStrip P;

        if (ThisComponent.PacketStripQueue.Count > 0)
        {
            P = ThisComponent.PacketStripQueue.Dequeue();
        }
        else
        {
            P = ThisComponent.CreatePacketStrip();
        }
        P.gameObject.SetActive(true);

        // settings
        SpareVector = AxDirToVec2[SetAD(randomDirection, randomAxis)] * (packetStripMoveDistance / 2.0f) * -1;
        if(randomAxis == Axis.X)
        {
            // Strips moving along X get a random Y kept within the middle 80% of the area's
            // height.
            SpareVector.y = Random.Range(Area.Height / 2.0f * -1, Area.Height / 2.0f) * 0.8f;
        }
        else if(randomAxis == Axis.Y)
        {
            SpareVector.x = Random.Range(Area.Width / 2.0f * -1, Area.Width / 2.0f) * 0.8f;
        }
        P.PacketStripTF.position = SpareVector;

        SpareVector = Vector3.zero;
        SpareVector.z = AxDirToAngle[SetAD(randomDirection, randomAxis)];
        P.PacketStripTF.localEulerAngles = SpareVector;

        // The velocity points the opposite way from the start offset, so the strip moves from its
        // start toward and past the center.
        P.PacketStripRB.velocity = AxDirToVec2[SetAD(randomDirection, randomAxis)] * packetStripVelocity;

        P.moveCount = packetStripMoveCount;
    }

    public static void ReturnPacketStrip(PacketStrip CurrentPacketStrip)
    {
        CurrentPacketStrip.PacketStripTF.position = returnPosition;

        CurrentPacketStrip.gameObject.SetActive(false);

        ThisComponent.PacketStripQueue.Enqueue(CurrentPacketStrip);
    }
}
