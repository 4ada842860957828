/*
 * Serializable pair of characters for one server piece: the one that collected it and a
 * recommended one. Both default to Unoffered, which ServerPiece treats as not yet collected.
 */
using System;

[Serializable()]
public struct ServerPieceInformation
{
    public Player.CharacterType collectCharacter;
    public Player.CharacterType recommendCollectCharacter;

    public ServerPieceInformation(Player.CharacterType collectCharacter = Player.CharacterType.Unoffered, Player.CharacterType recommendCollectCharacter = Player.CharacterType.Unoffered)
    {
        this.collectCharacter = collectCharacter;
        this.recommendCollectCharacter = recommendCollectCharacter;
    }
}
