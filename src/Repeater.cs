/// <summary>
/// Re-emits each packet from another device out of every active muzzle at its speed times
/// repeatWeight, then returns it to the pool.
/// </summary>
public class Repeater : PacketDevice
{
    public float repeatWeight = 1f;

    public override void PacketReading(Packet ReceivedPacket)
    {
        PacketSend(ReceivedPacket.PacketRB.velocity.magnitude * repeatWeight);

        PacketCurator.ReturnPacket(ReceivedPacket);
    }
}
