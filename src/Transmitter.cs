/*
 * Sends packets from every active muzzle on a fixed tick schedule, optionally skipping sends by a
 * repeating pattern.
 */
using UnityEngine;

public class Transmitter : PacketDevice
{
    public float sendVelocity;
    public float startDelay;
    public float sendDelay;

    private int startCount;
    private int sendCount;
    private int currentCount;
    private bool start;

    public bool[] SendPattern;
    private int patternCount;

    private readonly float minSendDelay = 0.05f;

    protected override void Awake()
    {
        base.Awake();

        if (sendDelay < minSendDelay)
        {
            sendDelay = minSendDelay;
        }

        startCount = (int)(startDelay * SinabroSystem.FrameRate);
        // Delays become FixedUpdate tick counts, truncated. A send fires once the counter passes
        // sendCount, so sendDelay 0.1 at a FrameRate of 50 gives 5 and a send every 6th tick.
        sendCount = (int)(sendDelay * SinabroSystem.FrameRate);
        
        patternCount = 0;
    }

    private void OnEnable()
    {
        currentCount = 0;
        start = false;
    }

    private void FixedUpdate()
    {
        currentCount++;

        if (start)
        {
            if (currentCount > sendCount)
            {
                // An empty pattern sends every time. Otherwise each slot is used in turn, and
                // false slots skip a send but still advance.
                if (SendPattern.Length == 0 || SendPattern[patternCount])
                {
                    PacketSend(sendVelocity);    
                }

                if (SendPattern.Length != 0)
                {
                    // patternCount is set only in Awake, so re-enabling continues the pattern
                    // where it stopped.
                    patternCount = (patternCount + 1) % SendPattern.Length;
                }

                currentCount = 0;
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
