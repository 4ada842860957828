/*
 * Fires a fixed-direction laser on a timed cycle, or keeps it on when rayDelay is 0.5 s or less.
 * After a start delay, it alternates off for rayCount+1 ticks and on for residualCount+1 ticks,
 * with counts taken from SinabroSystem.FrameRate.
 */
using UnityEngine;

public class UnicycleLaserLaunchPad : LaserLaunchPad
{
    public float startDelay;
    public float rayDelay;

    private int residualCount;
    private int startCount;
    private int rayCount;
    private int currentCount;

    private bool nonDelay;
    private bool start;
    private bool ray;

    private readonly float rayResidualDelay = 0.5f;

    protected override void Awake()
    {
        base.Awake();

        LaserArrowTransform.localEulerAngles = new Vector3(0, 0, Player.AxDirToAngle[Player.SetAD(rayDirection, rayAxis)]);
        LaserSurfaceObject.transform.localEulerAngles = new Vector3(0, 0, Player.AxDirToAngle[Player.SetAD(rayDirection, rayAxis)]);

        // The beam stays on for half a second each cycle: at a FrameRate of 50 the count is 25, so
        // the beam lasts 26 ticks because the counter must pass it.
        residualCount = (int)(rayResidualDelay * SinabroSystem.FrameRate);
        startCount = (int)(startDelay * SinabroSystem.FrameRate);
        rayCount = (int)(rayDelay * SinabroSystem.FrameRate);
    }

    private void OnEnable()
    {
        LaserSurfaceObject.GetComponent<LaserSurface>().EffectTransform.gameObject.SetActive(false);
        // Deactivating first means an already active surface goes through LaserSurface's OnDisable
        // and OnEnable, which hide the hit effect and restart the beam at its short initial
        // length.
        LaserSurfaceObject.SetActive(false);

        if (rayDelay <= rayResidualDelay)
        {
            LaserLaunchPadSR.sprite = ActiveSprite;
            LaserSurfaceObject.SetActive(true);
            nonDelay = true;
        }
        else
        {
            LaserLaunchPadSR.sprite = NormalSprite;
            currentCount = 0;
            nonDelay = false;
            start = false;
            ray = false;
        }
    }

    private void FixedUpdate()
    {
        if (nonDelay)
        {
            // In always-on mode no counting happens at all.
            return;
        }

        currentCount++;

        if (start)
        {
            if (ray)
            {
                if (currentCount > residualCount)
                {
                    LaserLaunchPadSR.sprite = NormalSprite;
                    LaserSurfaceObject.SetActive(false);
                    ray = false;
                    currentCount = 0;
                }
            }
            else
            {
                if (currentCount > rayCount)
                {
                    LaserLaunchPadSR.sprite = ActiveSprite;
                    LaserSurfaceObject.SetActive(true);
                    ray = true;
                    currentCount = 0;
                }
            }
        }
        else
        {
            if (currentCount > startCount)
            {
                start = true;
                currentCount = 0;
            }
        }
    }
}
