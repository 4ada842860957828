/*
 * Base for devices that emit packets from up to four muzzles and receive them. Awake records the
 * direction of each enabled muzzle in left, right, down, up order and hides the others. PacketSend
 * rents one pooled packet per recorded direction and tags it with DeviceID. The overridable
 * PacketReading by default just returns a received packet to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class PacketDevice : MonoBehaviour
{
    public GameObject LeftMuzzle;
    public GameObject RightMuzzle;
    public GameObject DownMuzzle;
    public GameObject UpMuzzle;

    public bool LeftMuzzleActive;
    public bool RightMuzzleActive;
    public bool DownMuzzleActive;
    public bool UpMuzzleActive;

    private readonly float sendPointWeight = 0.1f;    

    private List<Vector3> MuzzleVector;
    private Transform DeviceTransform;

    public int DeviceID { get; set; }

    protected virtual void Awake()
    {
        // When no flag is set, the list stays empty and PacketSend sends nothing.
        MuzzleVector = new List<Vector3>();
        if (LeftMuzzleActive)
        {
            MuzzleVector.Add(Vector3.left);
        }
        else
        {
            LeftMuzzle.SetActive(false);
        }
        if (RightMuzzleActive)
        {
            MuzzleVector.Add(Vector3.right);
        }
        else
        {
            RightMuzzle.SetActive(false);
        }
        if (DownMuzzleActive)
        {
            MuzzleVector.Add(Vector3.down);
        }
        else
        {
            DownMuzzle.SetActive(false);
        }
        if (UpMuzzleActive)
        {
            MuzzleVector.Add(Vector3.up);
        }
        else
        {
            UpMuzzle.SetActive(false);
        }

        // The object's instance ID marks packets this device sent, so its own collider and receiver
        // ignore them.
        DeviceID = gameObject.GetInstanceID();
        DeviceTransform = GetComponent<Transform>();
    }

    public virtual void PacketReading(Packet ReceivedPacket)
    {
        PacketCurator.ReturnPacket(ReceivedPacket);
    }

    protected void PacketSend(float sendVelocity)
    {
        for (int i = 0; i < MuzzleVector.Count; i++)
        {
            Packet newPacket = PacketCurator.RentalPacket(PacketCurator.Rentler.PacketDevice);
            // Packets spawn 0.1 units out along the muzzle direction and move along it at
            // sendVelocity.
            newPacket.PacketTF.position = DeviceTransform.position + MuzzleVector[i] * sendPointWeight;
            newPacket.PacketRB.velocity = MuzzleVector[i] * sendVelocity;
            // Vector2.Angle is unsigned, so left and right muzzles both give 90°, down gives 180°
            // and up gives 0°.
            newPacket.PacketTF.localEulerAngles = new Vector3(0, 0, Vector2.Angle(Vector2.up, MuzzleVector[i]));
            newPacket.RentlerID = DeviceID;
        }
    }
}
