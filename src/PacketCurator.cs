/*
 * Keeps a pool of packets behind two static calls. RentalPacket takes a packet from the queue or
 * instantiates a new one, activates it and resets its position, rotation, owner type and color.
 * ReturnPacket parks it at z = -12, deactivates it and queues it again. ThisComponent is set in
 * Awake, so both calls need the curator to have woken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PacketCurator : MonoBehaviour
{
    public enum Rentler { Player, PacketDevice }

    /// <summary>
    /// Colors are given on a 0–255 scale and divided by 255 into Unity's 0–1 range.
    /// </summary>
    static readonly Dictionary<Rentler, Color> RentlerToColor = new Dictionary<Rentler, Color>()
    {
        { Rentler.Player, new Color(0, 182, 142, 255) / 255.0f },
        { Rentler.PacketDevice, new Color(34, 32, 52, 255) / 255.0f }
    };

    static PacketCurator ThisComponent;

    public GameObject PacketModel;
    Queue<Packet> PacketQueue;

    static readonly Vector3 returnPosition = new Vector3(0, 0, -12);

    private void Awake()
    {
        ThisComponent = this;
        InitQueue();
    }

    void InitQueue()
    {
        // Only packets on active children are found, so the pool starts with just those.
        Packet[] allPackets = GetComponentsInChildren<Packet>();
        for (int i = 0; i < allPackets.Length; i++)
        {
            allPackets[i].gameObject.SetActive(false);
        }
        PacketQueue = new Queue<Packet>(allPackets);
    }

    Packet CreatePacket()
    {
        return Instantiate(PacketModel, transform).GetComponent<Packet>();
    }

    public static Packet RentalPacket(Rentler rentler)
    {
        Packet P;

        if (ThisComponent.PacketQueue.Count > 0)
        {
            P = ThisComponent.PacketQueue.Dequeue();
        }
        else
        {
            P = ThisComponent.CreatePacket();
        }
        // Activating before the settings makes sure Awake has filled PacketTF and PacketSR.
        P.gameObject.SetActive(true);

        // settings
        P.PacketTF.position = Vector3.zero;
        P.PacketTF.localEulerAngles = Vector3.zero;
        P.rentlerType =  rentler;
        P.PacketSR.color = RentlerToColor[rentler];

        return P;
    }

    public static void ReturnPacket(Packet CurrentPacket)
    {
        CurrentPacket.PacketTF.position = returnPosition;

        CurrentPacket.gameObject.SetActive(false);
        
        ThisComponent.PacketQueue.Enqueue(CurrentPacket);
    }
}
