/*
 * Emerald character with no gravity that moves freely on both axes and fires packets. Update makes
 * the same velocity round trip as the other players, running Move and then Fire. The facing keeps
 * the last non-zero key direction on both axes, and that facing is the firing direction.
 */
using UnityEngine;

public class Player2 : Player
{
    private Vector2 currentPosition;

    private readonly float packetVelocity = 22;

    protected override void Awake()
    {
        base.Awake();
        Type = CharacterType.Emerald;
        Property = CharacterProperty.ZGravity;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (!IsRetrying) GetBasicDirectionAndAxis();
        else GetSaveDirectionAndAxis();

        skillUsingTime = 5;
        skillUsingCount = -1;
    }
    private void Update()
    {
        if (!OnActive)
        {
            playerRB.velocity = new Vector2(0, 0);
            return;
        }
        currentVelocity = playerRB.velocity;
        GetKeyCheck();// キー入力取得
        GetKeyDownCheck();
        SetAxisKeyWeights();
        Move();
        Fire();
        playerRB.velocity = currentVelocity;
    }
    private void Move()
    {
        // Both axes get the same target speed, so a diagonal moves at 12 per axis, about 17 in
        // total.
        axisTargetVelocity[AxSbyteX] = axisTargetVelocity[AxSbyteY] = basicVelocity + BoolToSbyte[isGetKey[KeyCode.LeftShift]] * decelerationWeight;
        // OR is non-zero when either axis has input, and then both facing components update
        // together, which allows diagonal facing.
        if ((axisKeyWeight[AxSbyteX] | axisKeyWeight[AxSbyteY]) != 0)
        {
            axisFixGazeDirection[AxSbyteX] = axisKeyWeight[AxSbyteX];
            axisFixGazeDirection[AxSbyteY] = axisKeyWeight[AxSbyteY];
        }
        axisTargetVelocity[AxSbyteX] *= axisKeyWeight[AxSbyteX];
        axisTargetVelocity[AxSbyteY] *= axisKeyWeight[AxSbyteY];
        SettingMoveVelocity(ref currentVelocity.x, ref axisTargetVelocity[AxSbyteX], acceleration);
        SettingMoveVelocity(ref currentVelocity.y, ref axisTargetVelocity[AxSbyteY], acceleration);
    }
    private void Fire()
    {
        if (skillUsingCount != -1)
        {
            skillUsingCount++;
            // Firing moves the counter from -1 to 0. It then counts 1 to 6 and resets at 6 > 5, so
            // shots are at least 7 frames apart.
            if (skillUsingCount > skillUsingTime) skillUsingCount = -1;
        }
        else if (isGetKeyDown[KeyCode.Space] && SkillUsePossible && skillUsingCount == -1)
        {
            Packet newPacket = PacketCurator.RentalPacket(PacketCurator.Rentler.Player);
            Vector2 fireDirection = new Vector2(axisFixGazeDirection[AxSbyteX], axisFixGazeDirection[AxSbyteY]);

            newPacket.PacketTF.position = playerRB.position;
            // The direction is not normalised, so a diagonal shot travels at 22 × √2, about 31.1.
            newPacket.PacketRB.velocity = fireDirection * packetVelocity;
            newPacket.PacketTF.localEulerAngles
                = new Vector3(0, 0, Vector2.Angle(Vector2.up, fireDirection) * (axisFixGazeDirection[AxSbyteX] | 1) * -1);
            newPacket.RentlerID = gameObject.GetInstanceID();
            skillUsingCount++;
            AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Player , AudioSystem.SourceType.PlayerSkillFireOrQuantumJumpFinish);
        }
    }
}
