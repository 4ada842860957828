/*
 * Switches registered plates on and off as the player's gaze direction changes. Each Update
 * compares the current X and Y gaze directions with those seen on the last frame. For each axis
 * that changed, it invokes the off handlers keyed by the old direction and then the on handlers
 * keyed by the new one. Plates register themselves from their Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class PerceivePlateSuite : MonoBehaviour
{
    private delegate void PerceiveNoticeFunction();

    private sbyte perceiveDirectionX;
    private sbyte perceiveDirectionY;
    private sbyte currentDirectionX;
    private sbyte currentDirectionY;

    private Dictionary<int, PerceiveNoticeFunction> PerceiveDirectionOnNotice;
    private Dictionary<int, PerceiveNoticeFunction> PerceiveDirectionOffNotice;

    private void Start()
    {
        
    }

    private void Update()
    {
        currentDirectionX = Player.AxisFixGazeDirection[Player.AxSbyteX];
        currentDirectionY = Player.AxisFixGazeDirection[Player.AxSbyteY];

        // Both stored directions start at 0, so a non-zero gaze on the first frame already counts
        // as a change.
        if (perceiveDirectionX != currentDirectionX)
        {
            PerceiveDirectionOffNotice[Player.SetAD(perceiveDirectionX, Player.AxSbyteX)]?.Invoke();
            PerceiveDirectionOnNotice[Player.SetAD(currentDirectionX, Player.AxSbyteX)]?.Invoke();
        }
        if (perceiveDirectionY != currentDirectionY)
        {
            PerceiveDirectionOffNotice[Player.SetAD(perceiveDirectionY, Player.AxSbyteY)]?.Invoke();
            PerceiveDirectionOnNotice[Player.SetAD(currentDirectionY, Player.AxSbyteY)]?.Invoke();
        }

        perceiveDirectionX = currentDirectionX;
        perceiveDirectionY = currentDirectionY;
    }

    private void InitiateDictionary()
    {
        PerceiveDirectionOnNotice = new Dictionary<int, PerceiveNoticeFunction>();
        PerceiveDirectionOffNotice = new Dictionary<int, PerceiveNoticeFunction>();

        for (sbyte i = -2; i <= 2; i++)
        {
            // Keys −2 to 2 start as null so that += in registration has an entry to add to;
            // ?.Invoke skips keys with no plates registered.
            PerceiveDirectionOnNotice.Add(i, null);
            PerceiveDirectionOffNotice.Add(i, null);
        }
    }

    public void PerceiveNoticeRegister(PerceivePlate CurrentPerceivePlate)
    {
        // Built lazily because registration comes from the plates' Awake, which may run before
        // this component's.
        if (PerceiveDirectionOnNotice == null)
        {
            InitiateDictionary();
        }

        PerceiveDirectionOnNotice[Player.SetAD(CurrentPerceivePlate.perceiveDirection, CurrentPerceivePlate.perceiveAxis)]
            += CurrentPerceivePlate.PerceiveOnNotice;
        PerceiveDirectionOffNotice[Player.SetAD(CurrentPerceivePlate.perceiveDirection, CurrentPerceivePlate.perceiveAxis)]
            += CurrentPerceivePlate.PerceiveOffNotice;
    }
}
