using UnityEngine;

public class PlayFormulaSpecificSuite : MonoBehaviour
{
    public SinabroSystem.PlayFormulaType particularPlayFormula;

    /// <summary>
    /// Hidden when no suites are placed, in edit mode, or when the current play formula is greater
    /// than this suite's own.
    /// </summary>
    void Awake()
    {
        if (transform.childCount == 0 || EditSystem.EditAndSaveBit ||
            SinabroSystem.Component.CurrentPlayFormula > particularPlayFormula) // 배치된 플레이 포뮬러 스위트가 하나도 없을 경우 or edit상태일 경우
            gameObject.SetActive(false);
    }
}
