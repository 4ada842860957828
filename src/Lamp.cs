/*
 * Times how long a lamp stays lit after the player touches it and reports on and off changes to
 * its gate. GateNotify must run first, as Gate.Awake does, because TargetGate and both events come
 * from it. A touch lights the lamp and starts a per-frame countdown with a shrinking bar. When the
 * countdown runs out the lamp sends the off notice, while an opened gate simply stops the timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lamp : MonoBehaviour
{
    static readonly HashSet<string> CollisionTag = new HashSet<string>() { "Player" };

    Gate TargetGate;
    public Transform BarTransform;
    Vector2 originBarScale;
    public int maxLampOnCount;
    int currentLampOnCount;

    delegate void LampOnNoticeFunction();
    event LampOnNoticeFunction LampOnNotice;

    delegate void LampOffNoticeFunction();
    event LampOffNoticeFunction LampOffNotice;

    void Awake()
    {
        originBarScale = BarTransform.localScale;
    }

    private void OnEnable()
    {
        currentLampOnCount = 0;
        BarTransform.localScale = new Vector2(originBarScale.x, originBarScale.y);
        BarTransform.gameObject.SetActive(false);
    }

    void Update()
    {
        if(currentLampOnCount > 0)
        {
            currentLampOnCount++;
            BarTransform.localScale = new Vector2(originBarScale.x * (maxLampOnCount - currentLampOnCount + 1) / maxLampOnCount, originBarScale.y);

            // Once the gate is open the lamp stops counting without sending an off notice, so the
            // gate's count is left as it is.
            if(TargetGate.GateOpen)
            {
                currentLampOnCount = 0;
                BarTransform.gameObject.SetActive(false);
            }
            else
            {
                if (currentLampOnCount > maxLampOnCount)
                {
                    LampOffNotice();
                    currentLampOnCount = 0;
                    BarTransform.gameObject.SetActive(false);
                }
            }
        }
    }

    public void GateNotify(Gate CurrentGate)
    {
        TargetGate = CurrentGate;
        LampOnNotice += TargetGate.LampOnNotice;
        LampOffNotice += TargetGate.LampOffNotice;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (TargetGate.GateOpen)
        {
            return;
        }

        if (CollisionTag.Contains(collision.gameObject.tag))
        {
            // Only an unlit lamp sends the on notice; touching a lit lamp just restarts its timer,
            // so the gate's count is not raised twice.
            if(currentLampOnCount == 0)
            {
                LampOnNotice();
            }
            currentLampOnCount = 1;
            BarTransform.gameObject.SetActive(true);
        }
    }
}
