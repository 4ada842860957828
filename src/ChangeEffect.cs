/*
 * Plays a one-shot fade on the attached sprite. Each enable resets it to transparent, Update
 * raises alpha to full and back over activeCount frames, and then the object deactivates itself,
 * so re-enabling it replays the effect.
 */
using UnityEngine;

public class ChangeEffect : MonoBehaviour
{
    private SpriteRenderer EffectSR;
    private Color CurrentColor;

    public readonly int activeCount = 30;
    private int interval;
    private int currentActiveCount;

    private void Awake()
    {
        EffectSR = GetComponent<SpriteRenderer>();
    }

    //오브젝트 활성화시 색상 및 변수 초기화
    private void OnEnable()
    {
        EffectSR.color = ColorProperty.UnactiveAlpha;
        CurrentColor = EffectSR.color;

        interval = activeCount / 2;
        currentActiveCount = 0;
    }

    //Active(활성화)효과 제어
    private void Update()
    {
        //0 ~ (activeCount - 1)
        if (currentActiveCount < activeCount)
        {
            //0 ~ interval ~ 0
            CurrentColor.a = (interval - Abs(currentActiveCount - interval)) / interval;
            // With activeCount 30 and interval 15, alpha is 0 at frame 0, 1 at frame 15 and 1/15
            // at frame 29.
            EffectSR.color = CurrentColor;
            currentActiveCount++;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }


    //절댓값
    private float Abs(float num)
    {
        return num >= 0 ? num : num * -1;
    }
}
