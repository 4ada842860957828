using UnityEngine;
using static PlaySystem;

using static Player;

/// <summary>
/// Moves along its facing and turns in 22.5° steps. Angles are kept in tenths of a degree, so 225
/// is 22.5° and 45 is 4.5°.
/// </summary>
public class Player8 : Player
{

    // 각속도
    private readonly int angularBasicVelocity = 45;
    // 회전 각도 기본 단위
    private readonly int angleInterval = 225;

    
    // 현재 질량체의 속도
    private float currentCompositVelocity;

    // 현재 플레이어 각도
    private Vector3 currentAngle;
    // 타갯각도
    private int targetZangle;

    private Transform playerTF;

    public Player8() : base()
    {
    }


    protected override void Awake()
    {
        base.Awake();

        // setting Info
        Type = CharacterType.Ivory;
        Property = CharacterProperty.ZGravity;

        playerTF = GetComponent<Transform>();
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        // A retry restores the saved direction and axis instead of the defaults.
        if (!IsRetrying)
            GetBasicDirectionAndAxis();
        else
            GetSaveDirectionAndAxis();

        currentCompositVelocity = 0.0f;
        currentAngle = new Vector3(0.0f, 0.0f, 0.0f);
        targetZangle = 0;

        skillUsingTime = 120;
        // -1 marks the skill as idle. Deokdam counts up from 0 while it runs.
        skillUsingCount = -1.0f;
    }


    private void Update()
    {
        if (!OnActive)
        {
            playerRB.velocity = new Vector2(0.0f, 0.0f);
            return;
        }

        // Velocity and rotation are copied here and written back at the end, so the steps in
        // between only edit the copies.
        currentVelocity = playerRB.velocity;
        currentAngle = playerTF.localEulerAngles;

        GetKeyCheck();
        GetKeyDownCheck();

        SetAxisKeyWeights();

        Move();
        Deokdam();


        playerTF.localEulerAngles = currentAngle;
        playerRB.velocity = currentVelocity;
    }


    private void Move()
    {
        // spacebar 는 8능

        // Y축
        axisTargetVelocity[AxSbyteY] =
            (basicVelocity + BoolToSbyte[isGetKey[KeyCode.LeftShift]] * decelerationWeight);

        // Y축 가중치에 따른 방향 설정.
        if (axisKeyWeight[AxSbyteY] != 0)
        {
            // Abs keeps the Y gaze direction non-negative whatever the sign of the Y key weight.
            axisFixGazeDirection[AxSbyteY] =
                (sbyte)
                Mathf.Abs(axisKeyWeight[AxSbyteY]);
        }


        // X축
        if (axisKeyWeight[AxSbyteX] != 0)
        {
            // Below, (Y weight | 1) is 1 for Y weights 0 or 1 and -1 for -1, so steering while
            // reversing turns the other way. At 45 per frame a 225 step lands every 5 frames.
            axisFixGazeDirection[AxSbyteX] = axisKeyWeight[AxSbyteX];

            // 회전 각도 설정.
            targetZangle +=
                angularBasicVelocity *
                axisKeyWeight[AxSbyteX] *
                -1 *
                (axisKeyWeight[AxSbyteY] | 1);


            // 각도가 360도가 넘는 경우 초기화 
            if (Mathf.Abs(targetZangle) >= 360f * 10)
            {
                // ±3600 is a full turn and a multiple of 225, so resetting to 0 keeps the steps
                // aligned.
                targetZangle = 0;
            }

            // 22.5도 간격으로 회전.
            if (targetZangle % angleInterval == 0)
            {
                // Example: a targetZangle of 450 gives z = 45°.
                currentAngle.z = targetZangle * 0.1f;
            }
        }
        // 입력이 없는 경우
        else
        {
            // z 22.5 단위 가까운 각도로 회전.
            targetZangle = (int)currentAngle.z * 10;
            // The cast drops the fraction before scaling. For example, z 337.5 gives 3370, which
            // rounds to 3375 (337.5°).
            AngleNormalize();
        }

        // 방향 이동 조정.
        axisTargetVelocity[AxSbyteY] *= axisKeyWeight[AxSbyteY];

        // 가속 계수를 이용해 타겟 속도로 보정.
        SettingMoveVelocity(ref currentCompositVelocity,
            ref axisTargetVelocity[AxSbyteY], acceleration);

        // y축 가속 계수 수치에 따른 이동 수치 갱신.
        currentVelocity.x = 
            currentCompositVelocity * Mathf.Sin(currentAngle.z / 180f * Mathf.PI) * -1.0f;
        // At z = 0 the body moves along +y. At z = 90 it moves along -x.
        currentVelocity.y =
            currentCompositVelocity * Mathf.Cos(currentAngle.z / 180f * Mathf.PI);
    }

    /// <summary>
    /// 8능력 사용 함수.
    /// </summary>
    private void Deokdam()
    {
        // 스킬 사용 중 (카운트가 -1 이 아닌 경우)
        if (skillUsingCount != -1)
        {
            ++skillUsingCount;
            // The press frame sets 0, so the skill stays active until the count passes 120, about
            // 121 frames.
            if (skillUsingCount > skillUsingTime)
            {
                skillUsingCount = -1;
            }

            return;
        }


        if (isGetKeyDown[KeyCode.Space] &&
            SkillUsePossible && (skillUsingCount == -1))
        {
            skillUsingCount++;

            // 덕담 사운드 재생.
            AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Player, AudioSystem.SourceType.PlayerSkillDeokdam);
        }
    }


    /// <summary>
    /// Rounds targetZangle to the nearest multiple of 225, and a remainder above 112 rounds up. For
    /// negative angles C# % gives a negative remainder, so those always round toward zero.
    /// </summary>
    private void AngleNormalize()
    {
        int modT = targetZangle % angleInterval;


        // 22.5도 배수의 각도는 상관없음.
        if (modT == 0)
        {
            return;
        }

        int quotient = targetZangle / angleInterval;
        targetZangle = (quotient + (modT > (angleInterval / 2) ? 1 : 0)) * angleInterval;
    }
}
