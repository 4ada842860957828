/*
 * Draws the link between two servers at full opacity when either server is accessible and faded
 * when neither is. It reads ServerSystem once, in Awake, and every child must carry an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class RouterLine : MonoBehaviour
{
    public ServerSystem.ServerTable TransmitServerType1;

    public ServerSystem.ServerTable TransmitServerType2;

    private void Awake()
    {
        if (ServerSystem.Component.ServerIconInformations[TransmitServerType1].isAccessible
            || ServerSystem.Component.ServerIconInformations[TransmitServerType2].isAccessible)
        {
            SetLineAlpha(true);
        }
        else
        {
            SetLineAlpha(false);
        }
    }

    private void SetLineAlpha(bool isActive)
    {
        Image lineImage;
        Color lineColor = new Color(1.0f, 1.0f, 1.0f);

        for (int i = 0; i < transform.childCount; i++)
        {
            lineImage = transform.GetChild(i).gameObject.GetComponent<Image>();

            // The alpha is 1.0 when active and 0.58 when not, and the RGB stays white.
            lineColor.a = isActive ? 1.0f : 0.58f;

            lineImage.color = lineColor;
        }
    }
}
