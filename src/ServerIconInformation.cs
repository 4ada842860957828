/*
 * Serializable per-server icon state that ServerSystem stores: accessibility, a represent
 * character, a slot count, and which characters filled the slots. The constructor keeps
 * collectedCharacters in step with serverPieceCount. Since collectedCharacters is an array, copies
 * of the struct share it.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable()]
public struct ServerIconInformation
{
    public bool isAccessible;
    public Player.CharacterType representCharacter;
    public int serverPieceCount;

    public int currentServerPieceCount;
    public Player.CharacterType[] collectedCharacters;

    public ServerIconInformation(bool isAccessible = false, Player.CharacterType representCharacter = Player.CharacterType.Unoffered, int serverPieceCount = 0,
                                                int currentServerPieceCount = 0, Player.CharacterType[] collectedCharacters = null)
    {
        this.isAccessible = isAccessible;
        this.representCharacter = representCharacter;
        this.serverPieceCount = serverPieceCount;
        this.currentServerPieceCount = currentServerPieceCount;

        // Zero pieces always yields a null array, even when one is passed in; for example, (true,
        // Unoffered, 3, 0, null) instead yields three Unoffered slots.
        if (serverPieceCount == 0)
        {
            this.collectedCharacters = null;
        }
        else
        {
            if (collectedCharacters == null)
            {
                this.collectedCharacters = new Player.CharacterType[serverPieceCount];

                for (int i = 0; i < serverPieceCount; i++)
                {
                    this.collectedCharacters[i] = Player.CharacterType.Unoffered;
                }
            }
            else
            {
                // A passed array is kept as it is; its length is not checked against
                // serverPieceCount.
                this.collectedCharacters = collectedCharacters;
            }
        }
    }

    public enum OffsetType
    {
        ServerPiece,
        RouterPoint
    }
}
