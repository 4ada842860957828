using System.Collections.Generic;


using System.Runtime.InteropServices;

using System;

using UnityEngine;

using static Melmedex.WindowAPIDefine;

using static Player;

using static ServerSystem;



[Serializable]// 직렬화
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ServerInformation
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
}
