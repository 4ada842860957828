/*
 * Turns a laser toward the player while its DetectionRay sees one, and resets the laser to the
 * configured direction otherwise. rayAbort records that the laser is off, so Update switches the
 * sprite and surface only when detection changes. While detecting, each frame sets the arrow to
 * the beam's heading and steps the surface toward PlayerTF.
 */
using UnityEngine;

public class InducedLaserLaunchPad : LaserLaunchPad
{
    public DetectionRay PlayerDetectionRay;

    private Transform LaserSurfaceTF;

    private float angleLaserToPlayer;
    private float angularVelocity;
    private Vector3 AngleVector;

    private bool rayAbort;

    private readonly float angularVelocityWeight = 50f;
    private readonly float minAngularVelocity = 0.2f;

    protected override void Awake()
    {
        base.Awake();

        LaserSurfaceTF = LaserSurfaceObject.transform;
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), LaserSurfaceObject.GetComponent<Collider2D>());

        angleLaserToPlayer = 0f;
        angularVelocity = 0f;
        AngleVector = new Vector3(0, 0, 0);
    }

    private void OnEnable()
    {
        LaserLaunchPadSR.sprite = NormalSprite;
        LaserArrowTransform.localEulerAngles = new Vector3(0, 0, Player.AxDirToAngle[Player.SetAD(rayDirection, rayAxis)]);
        LaserSurfaceTF.localEulerAngles = new Vector3(0, 0, Player.AxDirToAngle[Player.SetAD(rayDirection, rayAxis)]);

        LaserSurfaceObject.GetComponent<LaserSurface>().EffectTransform.gameObject.SetActive(false);
        LaserSurfaceObject.SetActive(false);

        rayAbort = true;
    }

    private void Update()
    {
        if (!PlayerDetectionRay.IsDetect)
        {
            if (!rayAbort)
            {
                LaserLaunchPadSR.sprite = NormalSprite;
                LaserArrowTransform.localEulerAngles = new Vector3(0, 0, Player.AxDirToAngle[Player.SetAD(rayDirection, rayAxis)]);
                LaserSurfaceTF.localEulerAngles = new Vector3(0, 0, Player.AxDirToAngle[Player.SetAD(rayDirection, rayAxis)]);
                LaserSurfaceObject.SetActive(false);
                rayAbort = true;
            }
        }
        else
        {
            if (rayAbort)
            {
                LaserLaunchPadSR.sprite = ActiveSprite;
                LaserSurfaceObject.SetActive(true);
                rayAbort = false;
            }

            // Signed heading of the beam (the surface's −right axis): its angle from world left,
            // negated when the beam points within 90° of up. A beam pointing straight up gives
            // −90.
            AngleVector.z = Vector3.Angle(Vector3.left, LaserSurfaceTF.right * -1) *
                ((Vector3.Angle(Vector3.up, LaserSurfaceTF.right * -1) <= 90f) ? -1 : 1);
            LaserArrowTransform.localEulerAngles = AngleVector;

            angleLaserToPlayer = Vector3.Angle(LaserSurfaceTF.right * -1,
                        PlayerDetectionRay.PlayerTF.position - LaserSurfaceTF.position);

            if (angleLaserToPlayer > 0.1f)
            {
                // The step is a fiftieth of the remaining angle but at least 0.2°: 30° off gives a
                // 0.6° step, and 5° gives 0.1°, raised to 0.2°. The sign follows which side of the
                // surface's up axis the player is on, so the beam turns toward them.
                angularVelocity = angleLaserToPlayer / angularVelocityWeight;
                AngleVector.z = LaserSurfaceTF.localEulerAngles.z +
                (angularVelocity > minAngularVelocity ? angularVelocity : minAngularVelocity) *
                (Vector3.Angle(LaserSurfaceTF.up, (PlayerDetectionRay.PlayerTF.position - LaserSurfaceTF.position)) <= 90f ? -1 : 1);
            }

            // Within 0.1° no step is taken, and the surface receives the heading computed for the
            // arrow.
            LaserSurfaceTF.localEulerAngles = AngleVector;
        }
    }
}
