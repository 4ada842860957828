/*
 * Skyblue character with up-down jumping and a dash skill. Each Update copies rigidbody velocity
 * into the shared currentVelocity, refreshes input, and runs Move, Jump, Dash and Gravity in that
 * order before writing velocity back. Because of that order, a dash can override a jump boost in
 * the same frame, and Gravity uses the acceleration a dash may have zeroed. skillUsingCount is -1
 * while no dash runs and otherwise counts frames.
 */
using UnityEngine;

public class Player1 : PlayerJumpable
{
    private Vector2 DashVector;

    private readonly float moveDashVelocity = 42;
    private readonly float jumpDashVelocity = 22.8f;
    private bool skillReusePossible;
    /// <summary>
    /// Normally gravityAcceleration; set to 0 during a sideways dash and restored when the dash
    /// ends.
    /// </summary>
    private float currentGravityAcceleration;

    protected override void Awake()
    {
        base.Awake();
        Type = CharacterType.Skyblue;
        Property = CharacterProperty.JumpableUD;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // A respawn restores the saved direction and axes; a fresh enable uses the defaults.
        if (!IsRetrying) GetBasicDirectionAndAxis();
        else GetSaveDirectionAndAxis();

        currentGravityAcceleration = gravityAcceleration;
        DashVector = new Vector2(0, 0);
        skillUsingTime = 12;
        // -1 means no dash is running.
        skillUsingCount = -1;
        skillReusePossible = true;
    }

    private void Update()
    {
        if(!OnActive)
        {
            // Zeroing velocity every frame keeps the hidden dead player from drifting.
            playerRB.velocity = new Vector2(0,0);
            return;
        }

        currentVelocity = playerRB.velocity;
        GetKeyCheck();// キー入力取得
        GetKeyDownCheck();
        SetAxisKeyWeights();
        Move();
        Jump();
        Dash();
        Gravity();
        playerRB.velocity = currentVelocity;
    }
    private void Move()
    {
        // Target speed is 12, or 7 with Shift, multiplied by the key weight: Left alone gives -12
        // and no key gives 0.
        axisTargetVelocity[AxSbyteX] = basicVelocity + BoolToSbyte[isGetKey[KeyCode.LeftShift]] * decelerationWeight;
        // Facing changes only while a horizontal key is held, so releasing the keys keeps the last
        // facing.
        if (axisKeyWeight[AxSbyteX] != 0) axisFixGazeDirection[AxSbyteX] = axisKeyWeight[AxSbyteX];
        axisTargetVelocity[AxSbyteX] *= axisKeyWeight[AxSbyteX];
        SettingMoveVelocity(ref currentVelocity.x, ref axisTargetVelocity[AxSbyteX], acceleration);
    }
    private void Jump()
    {
        Landing(ref currentVelocity.y, DirSbyteDown);
        SetJumpDirection();

        // Releasing Up sets jumpCount to its maximum, which ends any boost still running.
        if (isGetKey[KeyCode.UpArrow])
        {
            if (isGetKeyDown[KeyCode.UpArrow])
            {
                if (isJumpReservationPossible || extentionJumpCount < extentionJumpMaxCount)
                {
                    isJumpReservationing = true;
                }
            }
        }
        else jumpCount = jumpMaxCount;
        // A reserved jump starts only when grounded and not dashing, resetting the boost counter.
        if (isJumpReservationing && !IsJumping && !skillUsing)
        {
            jumpCount = 0;
            extentionJumpCount = extentionJumpMaxCount;

            AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Player, AudioSystem.SourceType.PlayerJump);
        }

        // Hitting a ceiling ends the boost at once.
        if (CeilBoxRay.RayState == BoxRay.RayOption.Enter) jumpCount = jumpMaxCount;
        if (jumpCount < jumpMaxCount)
        {
            // Adding |gravity| pre-cancels Gravity later this frame: target + 1.2 - 1.2 leaves
            // exactly the target jump speed.
            currentVelocity.y = targetJumpVelocity + Abs(currentGravityAcceleration);
            jumpCount++;
        }
    }
    private void Dash()
    {
        //Dash
        if (skillUsingCount != -1)
        {
            skillUsingCount++;
            // With skillUsingTime 12, the dash lasts frames 1 to 12 and ends on frame 13.
            if(skillUsingCount > skillUsingTime)
            {
                currentGravityAcceleration = gravityAcceleration;
                skillUsing = false;
                skillUsingCount = -1;
            }
            else
            {
                // Integer division makes the threshold 6, so reuse is re-allowed from frame 7.
                if (skillUsingCount > skillUsingTime / 2) skillReusePossible = true;
                ParticleSystem.AfterimageEffect(playerRB.position, -DashVector, CharacterColor[Type], 0.5f, 0.5f);
            }
        }
        else if (isGetKeyDown[KeyCode.Space] && SkillUsePossible && skillReusePossible)
        {
            if (isGetKey[KeyCode.UpArrow])
            {
                // An upward dash keeps gravity on and only sets an upward speed of 22.8.
                currentVelocity.y = jumpDashVelocity * DirSbyteUp;
                jumpCount = jumpMaxCount;
                DashVector = Vector2.up;
            }
            else
            {
                // A sideways dash moves at 42 in the facing direction, with vertical speed and
                // gravity zeroed so the path stays level.
                currentVelocity.x = moveDashVelocity * axisFixGazeDirection[AxSbyteX];
                currentVelocity.y = 0;
                currentGravityAcceleration = 0;
                // For facing -1 on move axis X, SetAD gives -1, which maps to Vector2.left.
                DashVector = AxDirToVec2[SetAD(axisFixGazeDirection[AxSbyteX], MoveAxis)];
            }
            jumpCount = jumpMaxCount;
            skillUsing = true;
            skillUsingCount = 0;
            skillReusePossible = false;

            AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Player, AudioSystem.SourceType.PlayerSkillDash);
        }
    }
    private void Gravity()
    {
        currentVelocity.y += currentGravityAcceleration;
        // The clamp only limits falling; upward speeds are not bounded here.
        if (currentVelocity.y < terminalVelocity) currentVelocity.y = terminalVelocity;
    }
}
