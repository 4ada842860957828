using System.Collections.Generic;

public class ServerInformation
{
    public Server.ServerForm ServerForm { get; set; }
    public Player.CharacterType RepresentCharacter { get; set; }
    public LVector2 StartPosition { get; set; }
    public int StartAreaID { get; set; }
    public Dictionary<int, AreaInformation> AreasInfo { get; set; }
    public Dictionary<int, long> ServerPiecesCursor { get; set; }
    public Dictionary<int, ServerPieceInformation> ServerPiecesInfo { get; set; }
    public Dictionary<int, long> ChangePointsCursor { get; set; }
    public Dictionary<int, ChangePointInformation> ChangePointsInfo { get; set; }
    public Dictionary<int, long> RouterPointsCursor { get; set; }
    public Dictionary<int, RouterPointInformation> RouterPointsInfo { get; set; }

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

    public enum OffsetType
    {
        ServerPiece,
        RouterPoint
    }
}
