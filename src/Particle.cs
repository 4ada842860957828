/*
 * A pooled particle that lives for a set number of frames and fades or shrinks along the way.
 * Initialize must follow the caller's color and scale setup, since it takes a snapshot of both.
 * Update then applies the chosen residual effect each frame and hands the particle to
 * ParticleSystem.ReturnParticle when its count reaches remainCount.
 */
using UnityEngine;

public class Particle : MonoBehaviour
{
    int remainCount;

    public enum ResidualType { Normal, Gradation, XSize, YSize };
    ResidualType residualType;

    int currentRemainCount;

    public Rigidbody2D ParticleRB { get; set; }
    public SpriteRenderer ParticleSR { get; set; }
    public Transform ParticleTF { get; set; }

    Vector2 CurrentScale;
    Color CurrentColor;

    private void Awake()
    {
        ParticleRB = GetComponent<Rigidbody2D>();
        ParticleSR = GetComponent<SpriteRenderer>();
        ParticleTF = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        currentRemainCount = 0;
    }

    public void Initialize(int initRemainCount, ResidualType initResidualType)
    {
        remainCount = initRemainCount;
        residualType = initResidualType;

        CurrentScale = ParticleTF.localScale;
        CurrentColor = ParticleSR.color;
    }

    private void Update()
    {
        switch(residualType)
        {
            case ResidualType.Gradation:
                // Alpha falls as 1 - count/remainCount: with remainCount 4 it goes 1, 0.75, 0.5,
                // 0.25, then 0 on the frame the particle is returned.
                CurrentColor.a = 1 - (float)currentRemainCount / remainCount;
                ParticleSR.color = CurrentColor;
                break;
            case ResidualType.XSize:
                // Only the X scale changes, shrinking linearly from TeleportMinScale ×
                // ParticleScaleRatio to zero; Normal leaves the particle unchanged.
                CurrentScale.x = ParticleSystem.TeleportMinScale * ParticleSystem.ParticleScaleRatio * (1 - (float)currentRemainCount / remainCount);
                ParticleTF.localScale = CurrentScale;
                break;
            case ResidualType.YSize:
                CurrentScale.y = ParticleSystem.TeleportMinScale * ParticleSystem.ParticleScaleRatio * (1 - (float)currentRemainCount / remainCount);
                ParticleTF.localScale = CurrentScale;
                break;
        }
        if(currentRemainCount >= remainCount)
        {
            ParticleSystem.ReturnParticle(GetComponent<Particle>());
        }
        currentRemainCount++;
    }
}
