/*
 * Holds the loaded state of one server: its form, start position and area, representative
 * character, and dictionaries of areas, server pieces, change points and router points keyed by
 * int ID. The cursor dictionaries map the same IDs to stream positions that Server.FileOpen
 * records, and FileModify uses those positions to rewrite entries in place.
 */
using System.Collections.Generic;


using System.Runtime.InteropServices;

using System;

using UnityEngine;


using static Player;

using static ServerSystem;



[Serializable]// 직렬화
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public class ServerInformation
{
    public enum OffsetType
    {
        Title,
        Server,
        ServerPiece,
        ChangePoint,
        RouterPoint
    }

    public Server.ServerForm ServerForm;

    /// <summary>
    /// NonSerialized keeps StartPosition out of any BinaryFormatter pass over the whole object;
    /// Server writes and reads it as a separate object instead.
    /// </summary>
    [NonSerialized]
    public LVector2 StartPosition;
    public int StartAreaID;
    // 서버 기본, 삭제 불가능 기능.
    public CharacterType RepresentCharacter;


    public Dictionary<int, AreaInformation> AreasInfo;

    public Dictionary<int, long> ServerPiecesCursor;
    public Dictionary<int, ServerPieceInformation> ServerPiecesInfo;

    public Dictionary<int, long> ChangePointsCursor;
    public Dictionary<int, ChangePointInformation> ChangePointsInfo;

    public Dictionary<int, long> RouterPointsCursor;
    public Dictionary<int, RouterPointInformation> RouterPointsInfo;

    /// <summary>
    /// Every dictionary starts empty rather than null, which the Add calls in FileOpen rely on.
    /// </summary>
    public ServerInformation()
    {
        this.RepresentCharacter = Player.CharacterType.Unoffered;
        this.StartPosition = new LVector2(0.0f, 0.0f);
        this.StartAreaID = 0;
        this.AreasInfo = new Dictionary<int, AreaInformation>();
        this.ServerPiecesCursor = new Dictionary<int, long>();
        this.ServerPiecesInfo = new Dictionary<int, ServerPieceInformation>();
        this.ChangePointsCursor = new Dictionary<int, long>();
        this.ChangePointsInfo = new Dictionary<int, ChangePointInformation>();
        this.RouterPointsCursor = new Dictionary<int, long>();
        this.RouterPointsInfo = new Dictionary<int, RouterPointInformation>();
    }
}
