/*
 * Shows one save file in the file-select list as a name, a progress bar and a play-formula bar.
 * FileSelectUISystem sets OfferedFile and then calls InitializeIcon. Later, ReflectGenerate and
 * ReflectWriteOff redraw the icon when that file is created or erased. A click stores the file as
 * current and opens the file option window.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileIcon : SelectOptionUI
{
    public Text FileText;
    public Image ProgressImage;
    public Image PlayFomulaImage;
    public GameObject SelectEffect;

    public SinabroSystem.FileType OfferedFile { get; set; }

    //이미지 초기화
    public void InitializeIcon()
    {
        FileText.text = SinabroSystem.FileName[OfferedFile];

        FileInformation temp = SinabroSystem.Component.FileInformations[OfferedFile];

        // Files not in use keep the text color and fill amounts set in the scene.
        if (temp.isUsing)
        {
            if (temp.restoreComplete)
            {
                // Channels are written on a 0–255 scale and divided by 255f to reach Unity's 0–1
                // color range.
                FileText.color = new Color(0, 162, 232, 255) / 255f;
            }
            else
            {
                FileText.color = new Color(0, 162, 232, 255) / 255f;
            }

            // The bar shrinks as pieces are collected. With 3 of 10 pieces it fills to 1 - 0.3 =
            // 0.7. The float cast keeps the division from truncating to 0.
            ProgressImage.fillAmount = 1 - (float)temp.collectPieceCount / SinabroSystem.AllPieceCount;
            SetPlayFomulaImageFillAmount(temp.playFomula);
        }
    }
    
    public override void OnSelectEvent()
    {
        SelectEffect.SetActive(true);
    }

    public override void OffSelectEvent()
    {
        SelectEffect.SetActive(false);
    }

    public override void OnClickEvent() //파일 정보
    {
        SinabroSystem.Component.SetCurrentFileInformation(OfferedFile);

        UISystem.Component.EventOperation(UISystem.Type.FileOptionSelect, true);
    }

    public void ReflectGenerate(SinabroSystem.PlayFormulaType playFomula)
    {
        FileText.color = new Color(0, 162, 232, 255) / 255f;
        SetPlayFomulaImageFillAmount(playFomula);
    }

    public void ReflectWriteOff()
    {
        // Restores the look of an unused file: white text and both bars full.
        FileText.color = new Color(255, 255, 255, 255) / 255f;
        ProgressImage.fillAmount = 1;
        PlayFomulaImage.fillAmount = 1;
    }

    private void SetPlayFomulaImageFillAmount(SinabroSystem.PlayFormulaType playFomula)
    {
        // Values without a case leave the current fill unchanged.
        switch (playFomula)
        {
            case SinabroSystem.PlayFormulaType.Universal:
                PlayFomulaImage.fillAmount = 0.67f;

                break;

            case SinabroSystem.PlayFormulaType.Standard:
                PlayFomulaImage.fillAmount = 0.33f;

                break;

            case SinabroSystem.PlayFormulaType.Elevation:
                PlayFomulaImage.fillAmount = 1;

                break;
        }
    }
}
