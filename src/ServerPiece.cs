/*
 * A collectible piece that mirrors its entry in PlaySystem.Component.ServerPiecesInfo. Each
 * enable, and each retry through Player.PlayerRetryNotify, reloads that entry by ID and hides the
 * piece if it is already collected. Touching it with a Player-tagged collider records the current
 * character and reports the change to PlaySystem outside edit mode. It then plays a sound, swaps
 * the sprite, hides the piece and posts a UI notification.
 */
using System;
using UnityEngine;

public class ServerPiece : MonoBehaviour
{
    [SerializeField]
    private int spID;
    public int ID { get { return spID; } }

    private ServerPieceInformation ServerPieceInfo;
    public ServerPieceInformation Information { get { return ServerPieceInfo; } }

    public Sprite NormalSprite;
    public Sprite ActiveSprite;

    // A retry restores PlaySystem's copies: show them again.
    void Awake() { Player.PlayerRetryNotify += OnEnable; }
    /// <summary>
    /// Unsubscribing stops the static event from calling into a destroyed piece.
    /// </summary>
    void OnDestroy() { Player.PlayerRetryNotify -= OnEnable; }

    void OnEnable()
    {
        //현재 서버와 선택한 아이콘의 정보가 일치하는지 확인
        try
        {
            ServerPieceInfo = PlaySystem.Component.ServerPiecesInfo[ID];
        }
        catch (Exception)
        {
            UnityEngine.Debug.Log("ID Match Error");
            ServerPieceInfo = new ServerPieceInformation();
        }

        if (ServerPieceInfo.collectCharacter != Player.CharacterType.Unoffered)
        {
            gameObject.GetComponent<SpriteRenderer>().color = ColorProperty.UnactiveAlpha;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().color = ColorProperty.ActiveAlpha;
        }

        gameObject.GetComponent<SpriteRenderer>().sprite = NormalSprite;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The local copy is updated below, so later contacts do nothing until OnEnable reloads it.
        if (ServerPieceInfo.collectCharacter == Player.CharacterType.Unoffered && collision.gameObject.CompareTag("Player"))
        {
            ServerPieceInfo.collectCharacter = PlaySystem.Component.CurrentCharacterType;

            if (EditSystem.EditAndSaveBit == false)
            {
                PlaySystem.Component.ServerInformationModify(ServerInformation.OffsetType.ServerPiece, ID, ServerPieceInfo);
            }

            AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.SFX_Other, AudioSystem.SourceType.ServerPieceCollect);

            gameObject.GetComponent<SpriteRenderer>().sprite = ActiveSprite;
            gameObject.GetComponent<SpriteRenderer>().color = ColorProperty.UnactiveAlpha;

            UISystem.Component.EventOperation(UISystem.Type.Notification, NotificationUISystem.NotificationType.ServerPieceCollect);
        }
    }
}
