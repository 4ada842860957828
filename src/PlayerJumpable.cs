using UnityEngine;

using static Player;
using static PlaySystem;

/// <summary>
/// The ray objects and AwakeProcessed are static, so every instance shares the child rays found by
/// the first Awake.
/// </summary>
public class PlayerJumpable : Player
{
    // 점프 예약을 할 수 있는지 여부
    protected bool isJumpReservationPossible;

    // 점프 예약중인지
    protected bool isJumpReservationing;

    // 남은 점프 횟수 (해당 변수로 이단 점프구현 가능)
    protected int jumpCount;
    protected int extentionJumpCount;

    // 중력 방향
    private static sbyte gravityRayDirection = 0;

    // 중력 방향 ray 거리
    private static float gravityRayDistance = 0.0f;


    // 점프 Ray 끝부분 및 Transform
    protected static BoxRay JumpBoxRay;
    private static Transform JumpBoxRayTF;

    

    // 땅 확인 Ray 끝부분 및 Transform
    protected static BoxRay LandBoxRay;
    private static Transform LandBoxRayTF;

    protected static BoxRay CeilBoxRay;
    private static Transform CeilBoxRayTF;

    // 점프 시 초기 속도
    protected readonly float targetJumpVelocity = 12.0f;

    // 점프 할 수 있는 최대 회수
    protected readonly int jumpMaxCount = 15;

    // 추가 점프를 구현하기 위함
    protected readonly int extentionJumpMaxCount = 5;


    private static bool AwakeProcessed = false;


    public PlayerJumpable() : base()
    {
    }


    protected override void Awake()
    {
        base.Awake();

        // Only the first Awake after startup or after an OnDestroy looks up the rays.
        if (AwakeProcessed)
        {
            return;
        }

        gravityRayDirection = Player.DirSbyteNone;
        gravityRayDistance = 0.0f;

        // Find returns null when the child is missing, and GetComponent on the next line then
        // throws.
        JumpBoxRayTF = transform.Find("JumpBoxRay");
        JumpBoxRay = JumpBoxRayTF.gameObject.GetComponent<BoxRay>();

        LandBoxRayTF = transform.Find("LandBoxRay");
        LandBoxRay = LandBoxRayTF.gameObject.GetComponent<BoxRay>();

        CeilBoxRayTF = transform.Find("CeilBoxRay");
        CeilBoxRay = CeilBoxRayTF.gameObject.GetComponent<BoxRay>();

        AwakeProcessed = true;
    }


    protected override void OnEnable()
    {
        base.OnEnable();

        isJumpReservationPossible = false;
        isJumpReservationing = false;
        // Every enable refills the jump count to 15.
        jumpCount = jumpMaxCount;
        extentionJumpCount = 0;
    }


    protected override void LateUpdate()
    {
        base.LateUpdate();

        // 이 코드에서 g축 부분 레이 생성.

        if (GravityAxis != AxSbyteO)
        {

            // The jump ray is pushed toward gravity by 0.08 × speed along the gravity axis. For
            // example, velocity.y -10 with direction -1 gives 0.8. Moving against gravity makes
            // the value negative and puts the ray on the other side.
            gravityRayDirection = axisGravityDirection[GravityAxis];
            //y
            gravityRayDistance = ((GravityAxis == AxSbyteX) ? currentVelocity.x : currentVelocity.y) * gravityRayDirection * 0.08f;


            // BoxRay 조정.
            JumpBoxRayTF.localPosition = AxDirToVec2[SetAD(gravityRayDirection, GravityAxis)] * gravityRayDistance;
            // The land and ceiling rays sit a fixed 0.05 on either side along the gravity axis.
            LandBoxRayTF.localPosition = AxDirToVec2[SetAD(gravityRayDirection, GravityAxis)] * 0.05f;
            CeilBoxRayTF.localPosition = AxDirToVec2[SetAD(gravityRayDirection, GravityAxis)] * -0.05f;
        }
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        // This lets the next instance's Awake fetch its own rays.
        AwakeProcessed = false;
    }



    protected void SetJumpDirection()
    {
        // Jumps go opposite to gravity.
        JumpDirection = (sbyte)(axisGravityDirection[GravityAxis] * -1);
    }



    /// <summary>
    /// 착지 함수.
    /// </summary>
    /// <param name="cVelocity"></param>
    /// <param name="gDirection"></param>
    protected void Landing(ref float cVelocity, sbyte gDirection)
    {
        // Jump 가능 조건 체크.
        // Jump 가능한 방향이 물체에 인식이 되었을 경우
        // 전 프레임의 방향에 대한 Jump 가능 조건 체크. (-1 또는 1)
        if (JumpBoxRay.RayState == BoxRay.RayOption.Enter &&
            (cVelocity * gDirection) >= -0.01f)
        {
            // 점프 방향 체크 (위쪽 체크)
            isJumpReservationPossible = true;
        }
        else
        {
            // Leaving the jump ray, or moving against gDirection faster than 0.01, cancels any
            // pending reservation.
            isJumpReservationing = false;
            isJumpReservationPossible = false;
        }

        // 착지 체크
        if (LandBoxRay.RayState == BoxRay.RayOption.Enter)
        {
            isJumpReservationPossible = true;
            IsJumping = false;
            extentionJumpCount = 0;
        }
        else
        {
            IsJumping = true;

            // Grace period: IsJumping stays false for up to 5 Landing calls after leaving the
            // ground, and the sixth call sets it true.
            if (extentionJumpCount < extentionJumpMaxCount)
            {
                extentionJumpCount++;
                IsJumping = false;
            }


        }
    }
}
