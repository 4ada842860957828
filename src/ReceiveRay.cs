/*
 * A trigger on a child of a PacketDevice that hands packets sent by other devices to the parent's
 * PacketReading; packets this device sent pass through untouched.
 */
using UnityEngine;

public class ReceiveRay : MonoBehaviour
{
    private PacketDevice ThisDevice;

    private void Awake()
    {
        ThisDevice = transform.parent.gameObject.GetComponent<PacketDevice>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Packet"))
        {
            Packet newPacket = collision.gameObject.GetComponent<Packet>();
            if (newPacket.RentlerID != ThisDevice.DeviceID)
            {
                ThisDevice.PacketReading(newPacket);
            }
        }
    }
}
