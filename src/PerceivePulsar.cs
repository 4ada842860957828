/*
 * Moves a body back and forth along a configured axis and direction, reversing after a fixed
 * number of physics steps. Awake clamps speed and distance and works out the far end and the step
 * count. Each turn snaps the body to the end it just reached, flips its velocity and turns the
 * arrow 180°.
 */
using UnityEngine;

public class PerceivePulsar : MonoBehaviour
{
    public Transform PulsarArrow;
    public Player.Direction moveDirection;
    public Player.Axis moveAxis;
    public float moveVelocity;
    public float moveDistance;

    private Transform PerceivePulsarTF;
    private Rigidbody2D PerceivePulsarRB;
    private int moveCount;
    private int currentMoveCount;

    private Vector2 OriginPosition;
    private Vector2 MoveToPosition;

    private int reverseWeight;

    private Vector3 AngleVector;

    private readonly float minVelocity = 0.1f;
    private readonly float minDistance = 0.5f;

    private void Awake()
    {
        PerceivePulsarTF = GetComponent<Transform>();
        PerceivePulsarRB = GetComponent<Rigidbody2D>();

        if (moveVelocity < minVelocity)
        {
            moveVelocity = minVelocity;
        }

        if (moveDistance < minDistance)
        {
            moveDistance = minDistance;
        }

        OriginPosition = PerceivePulsarTF.position;
        MoveToPosition = OriginPosition + Player.AxDirToVec2[Player.SetAD(moveDirection, moveAxis)] * moveDistance;
        // Steps per leg are distance over speed times SinabroSystem.FrameRate, rounded; for
        // example, 2 units at 1 unit/s and a FrameRate of 50 gives 100.
        moveCount = (int)Mathf.Round((moveDistance / moveVelocity) * SinabroSystem.FrameRate);
        currentMoveCount = 1;

        AngleVector = new Vector3(0, 0, Player.AxDirToAngle[Player.SetAD(moveDirection, moveAxis)]);
    }

    private void OnEnable()
    {
        // A leg cut short by a disable restarts from the origin, its arrow turned back if it was
        // left reversed.
        if (reverseWeight < 0)
            AngleVector.z += -180;
        reverseWeight = 1;
        currentMoveCount = 1;

        PerceivePulsarTF.position = OriginPosition;
        PerceivePulsarRB.velocity = Player.AxDirToVec2[Player.SetAD(moveDirection, moveAxis)] * moveVelocity;

        PulsarArrow.localEulerAngles = AngleVector;
    }

    private void FixedUpdate()
    {
        if (currentMoveCount >= moveCount)
        {
            // reverseWeight is +1 on the outbound leg and −1 on the return. Snapping the position
            // at each turn keeps error from rounding the step count from building up over legs.
            reverseWeight *= -1;

            PerceivePulsarTF.position = reverseWeight > 0 ? OriginPosition : MoveToPosition;
            PerceivePulsarRB.velocity *= -1;

            AngleVector.z += -180;
            PulsarArrow.localEulerAngles = AngleVector;

            currentMoveCount = 1;
        }
        else
        {
            currentMoveCount++;
        }
    }
}
