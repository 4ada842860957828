/*
 * Shows and records whether one router point in the level is released. On enable it loads its
 * entry from PlaySystem's RouterPointsInfo using its serialized ID, or a default entry if the
 * lookup throws, and then picks the active or normal sprite. An unreleased point whose side server
 * is marked accessible is released at that moment and written to PlaySystem, to the server
 * information and to the open server file. Touching it with a Player-tagged collider releases it,
 * plays a sound, swaps the sprite and raises a notification.
 */
using UnityEngine;
using static PlaySystem;

public class RouterPoint : MonoBehaviour
{
    [SerializeField]
    private int rpID;
    public int ID
    {
        get {
            return rpID;
        }
    }


    private RouterPointInformation RouterPointInfo;
    public RouterPointInformation Information
    {
        get
        {
            return RouterPointInfo;
        }
    }


    public Sprite NormalSprite;
    public Sprite ActiveSprite;


    // A retry restores PlaySystem's copies: show them again.
    private void Awake() { Player.PlayerRetryNotify += OnEnable; }
    /// <summary>
    /// Removes the same handler that Awake added, so the static retry event stops calling into a
    /// destroyed object.
    /// </summary>
    private void OnDestroy() { Player.PlayerRetryNotify -= OnEnable; }

    private void OnEnable()
    {
        try
        {
            // A failed lookup lands in the catch, which substitutes a default entry: unreleased,
            // with the default side server.
            RouterPointInfo = PlaySystem.Component.RouterPointsInfo[ID];
        }
        catch (System.Exception)
        {
            Debug.Log("ID Match Error");

            RouterPointInfo = new RouterPointInformation();
        }


        if(RouterPointInfo.release)
        {
            this.GetComponent<SpriteRenderer>().sprite = ActiveSprite;
        }
        else
        {
            // An unreleased point becomes active without a touch only when its side server is
            // listed and marked accessible; in every other case it shows NormalSprite.
            if (ServerSystem.Component.ServerIconInformations.ContainsKey(RouterPointInfo.sideServer))
            {
                if (ServerSystem.Component.ServerIconInformations[RouterPointInfo.sideServer].isAccessible)
                {
                    // RouterPointInformation is a struct, so the changed copy has to be stored
                    // back into each dictionary and into the file for the release to stick.
                    RouterPointInfo.release = true;
                    PlaySystem.Component.RouterPointsInfo[ID] = RouterPointInfo;
                    PlaySystem.Component.ServerComponent.Information.RouterPointsInfo[ID] = RouterPointInfo;
                    PlaySystem.Component.ServerComponent.FileModify<RouterPointInformation>(ServerInformation.OffsetType.RouterPoint, ID, RouterPointInfo);

                    this.GetComponent<SpriteRenderer>().sprite = ActiveSprite;
                }
                else
                {
                    this.GetComponent<SpriteRenderer>().sprite = NormalSprite;
                }
            }
            else
            {
                this.GetComponent<SpriteRenderer>().sprite = NormalSprite;
            }
        }
    }
    

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (!RouterPointInfo.release)
            {
                // Only this struct copy changes at first; PlaySystem is told only when
                // EditSystem.EditAndSaveBit is off.
                RouterPointInfo.release = true;

                if (!EditSystem.EditAndSaveBit)
                {
                    PlaySystem.Component.ServerInformationModify(ServerInformation.OffsetType.RouterPoint, ID, RouterPointInfo);
                }

                AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Other, AudioSystem.SourceType.RouterPointActive);

                this.GetComponent<SpriteRenderer>().sprite = ActiveSprite;


                UISystem.Component.EventOperation(UISystem.Type.Notification, NotificationUISystem.NotificationType.RouterPointActive);
            }
        }
    }
}
