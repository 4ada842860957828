/*
 * Keeps a pool of Particle objects under this transform. Static calls rent one or more of them,
 * place, colour, scale and launch them, then pass each to Particle.Initialize with a lifetime in
 * frames. The pool starts from the Particle children found in Awake and grows by instantiating
 * ParticleModel when it is empty. ReturnParticle resets each particle before queueing it again.
 * Every static call goes through ThisComponent, so Awake must have run on an instance first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystem : MonoBehaviour
{
    /// <summary>
    /// Set by the last instance whose Awake ran; every static method uses this instance's queue.
    /// </summary>
    private static ParticleSystem ThisComponent;

    public enum ParticleType
    {
        Afterimage,
        Radial,
        Eruption,
        ObstacleFlash,
        Teleport
    };

    public GameObject ParticleModel;

    private Queue<Particle> ParticleQueue;

    //반환된 Particle이 놓일 위치
    private static readonly Vector3 returnPosition = new Vector3(0, 0, -12);

    public static readonly int ParticleScaleRatio = 8;
    public static readonly float TeleportMinScale = 0.5f;


    private void Awake()
    {
        ThisComponent = this;
        InitQueue();
    }

    //Particle 초기화
    private void InitQueue()
    {
        Particle[] Particles = GetComponentsInChildren<Particle>();
        for (int seq = 0; seq < Particles.Length; seq++)
        {
            // Children start inactive, so only rented particles are visible.
            Particles[seq].gameObject.SetActive(false);
        }
        ParticleQueue = new Queue<Particle>(Particles);
    }

    //Particle의 새 객체 생성
    private Particle CreateParticle()
    {
        return Instantiate(ParticleModel, transform).GetComponent<Particle>();
    }

    /// <summary>
    /// 잔상생성
    /// </summary>
    /// <param name="EffectPosition">시작위치</param>
    /// <param name="MoveVelocity">움직임방향</param>
    /// <param name="ParticleColor">색상</param>
    /// <param name="spreadConst">퍼지는 정도</param>
    /// <param name="residualDelay">잔류딜레이</param>
    /// <param name="sizeConst">크기</param>
    public static void AfterimageEffect(Vector3 EffectPosition, Vector2 MoveVelocity, Color ParticleColor, float spreadConst = 0.5f, float residualDelay = 0.5f, float sizeConst = 1f)
    {
        //파티클을 사용하지 않는 설정인 경우, 리턴
        if (!SinabroSystem.Component.CurrentSettingInformation.particleEffect)
        {
            return;
        }

        //발생 위치에 약간의 랜덤성 추가
        float xRandVal = Random.Range(spreadConst * -1, spreadConst);
        // Each axis is offset on its own, so the start point lands anywhere in a square of side 2
        // × spreadConst centred on EffectPosition.
        float yRandVal = Random.Range(spreadConst * -1, spreadConst);
        EffectPosition.x += xRandVal;
        EffectPosition.y += yRandVal;

        //Particle 생성
        Particle ParticleInstance = RentalParticle();

        //Particle의 EnginePacketPosition 설정
        ParticleInstance.ParticleTF.position = EffectPosition;

        //Particle에 방향성 부여
        ParticleInstance.ParticleRB.velocity = MoveVelocity;

        //Particle에 색 부여
        ParticleInstance.ParticleSR.color = ParticleColor;

        //파티클 사이즈 설정
        ParticleInstance.ParticleTF.localScale *= sizeConst;

        //Particle 초기화
        ParticleInstance.Initialize((int)(residualDelay * SinabroSystem.FrameRate), Particle.ResidualType.Gradation);
    }

    /// <summary>
    /// 방사형 파티클 효과
    /// </summary>
    /// <param name="EffectPosition">시작위치</param>
    /// <param name="ParticleColor">색상</param>
    /// <param name="velocityConst">움직임 속도</param>
    /// <param name="residualDelay">잔류딜레이</param>
    /// <param name="sizeConst">크기</param>
    public static void RadialEffect(Vector3 EffectPosition, Color ParticleColor, float velocityConst = 8f, float residualDelay = 0.2f, float sizeConst = 2f)
    {
        //파티클을 사용하지 않는 설정인 경우, 리턴
        if (!SinabroSystem.Component.CurrentSettingInformation.particleEffect)
        {
            return;
        }

        // Emits eight particles, one every 45 degrees, each rotated to face its own direction of
        // travel. For example, seq 2 gives 90 degrees and a velocity of about (0, 8) at the
        // default speed.
        Vector3 RotationVector = Vector3.zero;
        Vector2 MoveVelocity = Vector2.zero;

        for (int seq = 0; seq < 8; seq++)
        {
            RotationVector.z = seq * 45;
            MoveVelocity.x = Mathf.Cos(RotationVector.z * Mathf.Deg2Rad) * velocityConst;
            MoveVelocity.y = Mathf.Sin(RotationVector.z * Mathf.Deg2Rad) * velocityConst;
            Particle ParticleInstance = RentalParticle();
            ParticleInstance.ParticleTF.position = EffectPosition;
            ParticleInstance.ParticleTF.localEulerAngles = RotationVector;
            ParticleInstance.ParticleRB.velocity = MoveVelocity;
            ParticleInstance.ParticleSR.color = ParticleColor;
            // Multiplies the current scale, which ReturnParticle resets to one for pooled
            // particles; a fresh instance starts from ParticleModel's scale.
            ParticleInstance.ParticleTF.localScale *= sizeConst;
            // The int cast truncates the lifetime in frames; for example, 0.2 seconds at 60 frames
            // per second gives 12.
            ParticleInstance.Initialize((int)(residualDelay * SinabroSystem.FrameRate), Particle.ResidualType.Normal);
        }
    }


    /// <summary>
    /// 결집형태의 파티클 이펙트
    /// </summary>
    public static void EruptionEffect(Vector3 EffectPosition, Vector3 EruptionVector, Color ParticleColor, float velocityConst = 8f, float diffractionConst = 0.5f, float basicResidualDelay = 0.2f, float residualRangeConst = 0.02f, float sizeConst = 1f)
    {
        //파티클을 사용하지 않는 설정인 경우, 리턴
        if (!SinabroSystem.Component.CurrentSettingInformation.particleEffect)
        {
            return;
        }

        //회전 위치 설정
        float Angle = (Vector3.Angle(EruptionVector, Vector3.right) * (Vector3.Angle(EruptionVector, Vector3.up) <= 90 ? 1 : -1));
        // Angle is EruptionVector's signed angle from +x. Vector3.Angle is unsigned, so the sign
        // is flipped when the vector points below horizontal: (0, -1) gives -90. The spread then
        // adds up to ±diffractionConst × 90 degrees, ±45 by default.
        float EruptionRandVal = Random.Range(diffractionConst * 90 * -1, diffractionConst * 90);
        // Lifetime jitters by ±residualRangeConst seconds, 0.18 to 0.22 by default. Each call
        // emits one particle.
        float CurrentDelay = basicResidualDelay + Random.Range(residualRangeConst * -1, residualRangeConst);
        Vector3 RotationVector = Vector3.zero;
        Vector2 MoveVelocity = Vector2.zero;

        RotationVector.z = Angle + EruptionRandVal;

        //방향 설정
        MoveVelocity.x = Mathf.Cos(RotationVector.z * Mathf.Deg2Rad) * velocityConst;
        MoveVelocity.y = Mathf.Sin(RotationVector.z * Mathf.Deg2Rad) * velocityConst;

        Particle ParticleInstance = RentalParticle();

        //Particle의 EnginePacketPosition 설정
        ParticleInstance.ParticleTF.position = EffectPosition;

        //Particle의 로컬회전 설정
        ParticleInstance.ParticleTF.localEulerAngles = RotationVector;

        //Particle에 방향성 부여
        ParticleInstance.ParticleRB.velocity = MoveVelocity;

        //Particle에 색 부여
        ParticleInstance.ParticleSR.color = ParticleColor;

        //파티클 사이즈 설정
        ParticleInstance.ParticleTF.localScale *= sizeConst;

        //Particle 초기화
        ParticleInstance.Initialize((int)(CurrentDelay * SinabroSystem.FrameRate), Particle.ResidualType.Normal);
    }

    /// <summary>
    /// 장애물에 광선이 소모되는 Particle 이펙트
    /// </summary>
    public static void ObstacleFlashEffect(Vector3 EffectPosition, Vector3 EffectScale, float residualDelay = 0.2f)
    {
        // Scale is set outright to EffectScale × ParticleScaleRatio rather than multiplied.
        // Velocity and colour stay as ReturnParticle left them on a pooled particle.
        Particle ParticleInstance = RentalParticle();

        //Particle의 EnginePacketPosition 설정
        ParticleInstance.ParticleTF.position = EffectPosition;

        //파티클 사이즈 설정
        ParticleInstance.ParticleTF.localScale = EffectScale * ParticleScaleRatio;

        ParticleInstance.Initialize((int)(residualDelay * SinabroSystem.FrameRate), Particle.ResidualType.Gradation);
    }

    /// <summary>
    /// 텔레포트 파티클 이펙트
    /// </summary>
    public static void TeleportEffect(Vector3 FromPosition, Vector3 ToPosition)
    {
        //지나간 범위만큼 이펙트 생성
        Vector2 DrawPosition = (FromPosition + ToPosition) / 2;

        // The particle sits at the midpoint of the jump. Position and scale are assigned as
        // Vector2 values, so both get z = 0.
        Vector2 ParticleScale = Vector2.zero;

        float PlayerSize = 1.42f;

        float residualDelay = 0.5f;

        // Each axis spans the distance travelled minus PlayerSize, but never less than
        // TeleportMinScale. From (0,0) to (10,1) this gives (8.58, 0.5), a localScale of (68.64,
        // 4), and, because x > y, the YSize residual type.
        ParticleScale.x = Mathf.Max(Mathf.Abs(FromPosition.x - ToPosition.x) - PlayerSize, TeleportMinScale);
        ParticleScale.y = Mathf.Max(Mathf.Abs(FromPosition.y - ToPosition.y) - PlayerSize, TeleportMinScale);

        Particle ParticleInstance = RentalParticle();
        ParticleInstance.ParticleTF.position = DrawPosition;
        ParticleInstance.ParticleTF.localScale = ParticleScale * ParticleScaleRatio;
        ParticleInstance.Initialize((int)(residualDelay * SinabroSystem.FrameRate), ParticleScale.x > ParticleScale.y ? Particle.ResidualType.YSize : Particle.ResidualType.XSize);
    }


    //Particle 대여
    public static Particle RentalParticle()
    {
        Particle ParticleInstance;
        // An empty queue never blocks the call: a new particle is created, so the pool only grows.
        if (ThisComponent.ParticleQueue.Count > 0)
        {
            ParticleInstance = ThisComponent.ParticleQueue.Dequeue();
        }
        else
        {
            ParticleInstance = ThisComponent.CreateParticle();
        }

        ParticleInstance.gameObject.SetActive(true);
        // Position is zeroed here, and each effect above then sets its own.
        ParticleInstance.ParticleTF.position = Vector3.zero;

        return ParticleInstance;
    }

    //Particle 반환
    public static void ReturnParticle(Particle CurrentParticle)
    {
        //Engine 되돌리기
        CurrentParticle.ParticleTF.position = returnPosition;
        // Restores transform, velocity and colour so the next renter starts with no rotation and
        // unit scale. The effects that multiply localScale depend on this scale reset.
        CurrentParticle.ParticleTF.localEulerAngles = Vector3.zero;
        CurrentParticle.ParticleTF.localScale = Vector3.one;
        CurrentParticle.ParticleRB.velocity = Vector2.zero;
        CurrentParticle.ParticleSR.color = ColorProperty.ActiveAlpha;

        CurrentParticle.gameObject.SetActive(false);

        // After this the particle may be handed out by the next RentalParticle call, so callers
        // must stop using it.
        ThisComponent.ParticleQueue.Enqueue(CurrentParticle);
    }
}
