/*
 * Shows one server on the selection map, tinted with its representative character's colour and
 * faded to 0.58 alpha when the server is not accessible. Awake reads the server's
 * ServerIconInformation, colours one slot for each collected piece and hides the rest. A click
 * selects the server through ServerSystem, but only when the server is accessible and
 * EditSystem.EditAndSaveBit is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerIcon : SelectOptionUI
{
    #region server inspector var

    public ServerSystem.ServerTable currentServer;

    public Text ServerType;

    public Image[] CollectedCharacters;

    public GameObject SelectEffect;
    #endregion

    private ServerIconInformation Information;

    protected override void Awake()
    {
        // Without an entry for this server, Awake returns early and the icon is left uncoloured.
        if (!ServerSystem.Component.ServerIconInformations.TryGetValue(currentServer, out Information))
        {
            Debug.Log("Add ServerInformation first");
            return;
        }

        Color currentColor = Player.CharacterColor[ServerSystem.ServerToRepresentCharacter[currentServer]];
        currentColor.a = Information.isAccessible ? 1.0f : 0.58f;

        GetComponent<Image>().color = currentColor;
        ServerType.text = ServerSystem.ServerName[currentServer];
        for (int i = 0; i < Information.serverPieceCount; i++)
        {
            currentColor = Player.CharacterColor[Information.collectedCharacters[i]];
            currentColor.a = Information.isAccessible ? 1.0f : 0.58f;
            CollectedCharacters[i].color = currentColor;
        }

        // Slots past the piece count are hidden. With 4 slots and a count of 2, slots 2 and 3 are
        // deactivated.
        int index = Information.serverPieceCount;

        while (index < CollectedCharacters.Length)
        {
            CollectedCharacters[index].gameObject.SetActive(false);
            index++;
        }

        // The special server 공 keeps its effect as authored; every other icon starts unhighlighted.
        if (currentServer != ServerSystem.ServerTable.공)
        {
            OffSelectEvent();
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

    public override void OnClickEvent()
    {
        if (Information.isAccessible && !EditSystem.EditAndSaveBit)
        {
            ServerSystem.Component.SelectServer(currentServer, Information.representCharacter);
        }
        else
        {
            Debug.Log("Server is not accessible");
        }
    }
}
