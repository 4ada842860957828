/*
 * Stretches a laser sprite along its −right axis up to the first Platform, Obstacle or
 * LaserLaunchPad hit, capped at the x scale it had in Awake. When the beam is long enough, it
 * places a hit effect at the contact point, turned by the surface normal, and emits particle
 * bursts at intervals counted in frames.
 */
using UnityEngine;

public class LaserSurface : MonoBehaviour
{
    public Transform EffectTransform;
    private Transform LaserSurfaceTF;

    private float spriteXsize;
    private float laserYscale;
    private float maxLaserXscale;
    private float angleCoefficent;
    private int currentParticleActiveCount;

    private RaycastHit2D LaserBoxRay;
    private Vector2 LaserBoxRayNormal;

    private static readonly int particleActiveCount = 2;
    private readonly float minSurfaceEffectDistance = 0.8f;

    private void Awake()
    {
        LaserSurfaceTF = GetComponent<Transform>();
        spriteXsize = GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        laserYscale = LaserSurfaceTF.localScale.y;
        maxLaserXscale = LaserSurfaceTF.localScale.x;
        EffectTransform.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Each activation starts the beam half a world unit long, whatever the sprite width.
        LaserSurfaceTF.localScale = new Vector2(0.5f / spriteXsize, laserYscale);
        currentParticleActiveCount = 0;
    }

    private void OnDisable()
    {
        EffectTransform.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Ranges from 0.5 when the surface is axis-aligned to about 0.707 at 45°, where sin 90° =
        // 1 gives 0.5 × (0.414 + 1). The ray starts this far plus 0.05 along the beam, and the
        // same offset is added back to the length.
        angleCoefficent =
            0.5f * (Mathf.Abs((Mathf.Sqrt(2) - 1) * Mathf.Sin(LaserSurfaceTF.localEulerAngles.z * Mathf.Deg2Rad * 2)) + 1);
        LaserBoxRay = Physics2D.Raycast(LaserSurfaceTF.position + LaserSurfaceTF.right * -1 * (angleCoefficent + 0.05f),
            LaserSurfaceTF.right * -1, maxLaserXscale * spriteXsize, LayerMask.GetMask("Platform", "Obstacle", "LaserLaunchPad"));

        if (LaserBoxRay.collider != null)
        {
            LaserSurfaceTF.localScale = new Vector2((LaserBoxRay.distance + angleCoefficent + 0.05f) / spriteXsize, laserYscale);
            // The threshold is compared with the x scale, not with a world distance.
            if (LaserSurfaceTF.localScale.x >= minSurfaceEffectDistance)
            {
                EffectTransform.gameObject.SetActive(true);

                EffectTransform.position = LaserBoxRay.point;
                // Casting truncates, so only axis-aligned normals pick a rotation; a diagonal
                // normal such as (0.71, 0.71) becomes (0, 0) and leaves the effect's rotation as
                // it was.
                if ((int)LaserBoxRay.normal.x == 0)
                {
                    if ((int)LaserBoxRay.normal.y == 1)
                    {
                        EffectTransform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    else if ((int)LaserBoxRay.normal.y == -1)
                    {
                        EffectTransform.localEulerAngles = new Vector3(0, 0, 180);
                    }
                }
                else if ((int)LaserBoxRay.normal.x == 1)
                {
                    EffectTransform.localEulerAngles = new Vector3(0, 0, 270);
                }
                else if ((int)LaserBoxRay.normal.x == -1)
                {
                    EffectTransform.localEulerAngles = new Vector3(0, 0, 90);
                }

                // The counter runs 1, 2, 3 and fires on the fourth contact frame, then restarts
                // from 0; it isn't reset while the effect is hidden.
                if (currentParticleActiveCount > particleActiveCount)
                {
                    ParticleSystem.EruptionEffect(LaserBoxRay.point, LaserBoxRay.normal,
                    ColorProperty.ActiveAlpha, 8, 0.5f, 0.2f, 0.02f, 1);
                    currentParticleActiveCount = 0;
                }
                else
                {
                    currentParticleActiveCount++;
                }
            }
            else
            {
                EffectTransform.gameObject.SetActive(false);
            }
        }
        else
        {
            LaserSurfaceTF.localScale = new Vector2(maxLaserXscale, laserYscale);
            EffectTransform.gameObject.SetActive(false);
        }
    }
}
