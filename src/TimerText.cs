/*
 * Writes a count into the attached Text as two zero-padded fields split by a colon.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerText : MonoBehaviour
{
    private Text remain;

    private void Awake()
    {
        remain = GetComponent<Text>();
    }

    public void ConvertText(int count)
    {
        int t_Min = count / 60;
        // For count 90, t_Min is 1 and t_Sec is 30 / 3 * 5 = 50, giving "01:50".
        int t_Sec = (int)(count % 60f / 3f * 5);// 1/3ft * 5 ceil

        string t_Text = string.Empty;
        if (t_Min < 10) { t_Text += '0'; }
        t_Text += t_Min.ToString() + ":";
        if (t_Sec < 10) { t_Text += '0'; }
        t_Text += t_Sec.ToString();

        remain.text = t_Text;
    }
}
