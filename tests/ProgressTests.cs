/*
 * Scripted playthroughs check how the server scene tracks progress: pieces, router, save, record
 * and change points, the character picker, formula suites and skill zones. Each test feeds a key
 * script to Game.Play and reads the text snapshots that the script's show commands leave in Shows,
 * in script order, or the latest one via LastShow. Assertions look up lines by scene path with
 * Game.Line, and read the player line with Game.Player and Game.Pos. Two local helpers scan a
 * snapshot for audio clips and notifications.
 */
using System.Linq;
using Xunit;

/// <summary>Progress in the server scene: the second room holds, left to right, piece 1 (x 21), the router
/// point (24), a save point (27), piece 2 (30), the record point (34), change point 1 (39), two overlapping
/// skill zones (43..48) and piece 3 (51).</summary>
public class ProgressTests
{
    /// <summary>
    /// Starts a game by a different menu path than Game.Enter; later tests rely on this start's
    /// formula hiding the formula suite and leaving the save point inert.
    /// </summary>
    const string Elevation = Game.ToMenu + "Space\nSpace\nSpace\nDownArrow\nDownArrow\nSpace\nwait 30\nSpace\nwait 45\n";
    /// <summary>
    /// The three hold lengths grow in the same left-to-right order as the summary's piece 1, record
    /// point and change point.
    /// </summary>
    const string ToPiece1 = "hold RightArrow 165\nwait 30\n";
    const string ToRecord = "hold RightArrow 230\nwait 30\n";
    const string ToChange = "hold RightArrow 255\nwait 30\n";
    const string Area2 = "AreaSystem/Area2/";
    const string Record = "UISystem/FileRecord/FileRecordWindow";
    const string Icon = "UISystem/ServerSelect/IconList/ServerIcon";
    const string Skyblue = "color=RGBA(0.322, 0.714, 0.949, 1.000)";
    const string Emerald = "color=RGBA(0.000, 0.816, 0.635, 1.000)";
    const string Grey = "color=RGBA(0.706, 0.706, 0.706, 1.000)";

    /// <summary>
    /// The spaces around the clip name make it a whole-token match: a line with "
    /// plays=RouterPointActive " matches "RouterPointActive", but not a longer clip name that only
    /// begins with it.
    /// </summary>
    static bool Plays(string show, string clip) { return show.Split('\n').Any(l => l.StartsWith("AudioSystem/") && l.Contains(" plays=" + clip + " ")); }

    /// <summary>
    /// A notification counts as shown if any snapshot line sits under its path.
    /// </summary>
    static bool Notice(string show, string type) { return Game.Line(show, "UISystem/Notification/" + type) != null; }

    [Fact]
    public void PieceIsTakenByTheCurrentCharacterAndLeftUnrecorded()
    {
        // Emerald from the picker takes piece 1, then leaves through the pause menu without recording.
        var game = new Game().Play(Game.Enter + "Space\nRightArrow\nSpace\nwait 30\n" + ToPiece1 + "show\n"
            + "Escape\nDownArrow\nDownArrow\nSpace\nshow\nRightArrow\nSpace\nwait 60\nshow\n");
        // The first snapshot is taken right after the walk onto piece 1.
        string show = game.Shows[0];
        // Zero alpha is how the taken piece is hidden while it keeps its line in the scene.
        Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.000)", Game.Line(show, Area2 + "ServerPiece1"));
        Assert.Contains("sprite=ServerPiece1Active", Game.Line(show, Area2 + "ServerPiece1"));
        Assert.True(Plays(show, "ServerPieceCollect"));
        Assert.True(Notice(show, "ServerPieceCollect"));
        // Leaving through the pause menu with an unrecorded piece raises the record check before
        // the map opens.
        Assert.NotNull(Game.Line(game.Shows[1], "UISystem/RecordCheck/RecordCheckWindow"));
        // On the map, the piece stays grey because it was never recorded.
        Assert.StartsWith("SelectServer", game.Shows[2]);
        Assert.Contains(Grey, Game.Line(game.Shows[2], Icon + "0/Piece0"));
    }

    [Fact]
    public void RouterPointIsReleasedOnTouch()
    {
        // This hold stops past the router point but short of the save point.
        var game = new Game().Play(Game.Enter + "hold RightArrow 180\nwait 30\nshow\n");
        Assert.Contains("sprite=RouterPointActive", Game.Line(game.LastShow, Area2 + "RouterPoint"));
        Assert.True(Plays(game.LastShow, "RouterPointActive"));
        Assert.True(Notice(game.LastShow, "RouterPointActive"));
    }

    [Fact]
    public void APieceTakenStaysTakenWhenItsRoomOpensAgain()
    {
        // Piece 1, back into room 1, then up to the piece (shown) and over it.
        var game = new Game().Play(Game.Enter + ToPiece1 + "hold LeftArrow 35\nwait 30\nhold RightArrow 25\nwait 30\nshow\nhold RightArrow 10\nwait 2\nshow\n");
        // Shows[0] is taken on returning to where the piece stood; it stays hidden.
        Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.000)", Game.Line(game.Shows[0], Area2 + "ServerPiece1"));
        // Walking over the hidden piece must not collect it a second time.
        Assert.False(Notice(game.LastShow, "ServerPieceCollect"));
    }

    [Fact]
    public void ARouterPointReleasedOnEnteringIsRecorded()
    {
        // A record opens 하135; there, the router point toward 하123 is released at once.
        var game = new Game().Play(Game.Into135 + ToRecord + "Space\nshow\n");
        // The snapshot's first token names the current server.
        Assert.StartsWith("하135", game.LastShow);
        Assert.Contains("text=\"하123 접근 가능\"", Game.Line(game.LastShow, Record + "/RouterPointState"));
    }

    [Fact]
    public void RetryReturnsToTheSavePointWithItsCharacterDirectionAreaAndPieces()
    {
        // Past the save point: piece 2, Emerald at the change point, a turn left; then retry and record.
        var game = new Game().Play(Game.Enter + ToChange + "show\nSpace\nhold LeftArrow 3\nwait 30\nshow\nR\nwait 2\nshow\n"
            + "hold RightArrow 35\nwait 30\nSpace\nshow\n");
        Assert.True(Notice(game.Shows[0], "SavePointActive"));
        Assert.Contains(Emerald + " flipX", Game.Player(game.Shows[1]));
        string retry = Game.Player(game.Shows[2]);
        // The player is placed at the save point's x of 27 from the summary.
        Assert.Equal((27f, -8.5f), Game.Pos(retry));
        // Skyblue returns because the change to Emerald happened after the save.
        Assert.Contains(Skyblue + " Player2:off", retry);
        Assert.NotNull(Game.Line(game.Shows[2], "AreaSystem/Area2"));
        // Piece 2, taken after the save, is back and taken again.
        Assert.Contains("text=\"현재 2  /  총 3\"", Game.Line(game.LastShow, Record + "/ServerPieceState"));
    }

    [Fact]
    public void SavePointSavesNothingUnderElevation()
    {
        // From this start, retry sends the player to the start position (x -12, as in the picker
        // test), not to the save point.
        var game = new Game().Play(Elevation + "hold RightArrow 215\nwait 30\nR\nwait 2\nshow\n");
        Assert.Equal((-12f, -8.5f), Game.Pos(Game.Player(game.LastShow)));
        Assert.NotNull(Game.Line(game.LastShow, "AreaSystem/Area1"));
    }

    [Fact]
    public void SavePointRefusesWhileATimerRuns()
    {
        // Emerald steps on the first two plates of a sequence in the upper room (a timer starts),
        // then comes down onto the save point.
        var game = new Game().Play(Game.Enter + "Space\nRightArrow\nSpace\nhold UpArrow 42\nhold RightArrow 175\nhold UpArrow 30\nwait 5\n"
            + "hold RightArrow 20\nwait 5\nhold DownArrow 90\nwait 5\nshow\nR\nwait 2\nshow\n");
        // The timer notice shows the plate sequence has started before the save point is reached.
        Assert.True(Notice(game.Shows[0], "TimerActivating"));
        Assert.False(Notice(game.Shows[0], "SavePointActive"));
        // The player stands on the save point but gets no save notice.
        Assert.Equal((27f, -8.5f), Game.Pos(Game.Player(game.Shows[0])));
        // So retry falls back to the start position.
        Assert.Equal((-12f, -8.5f), Game.Pos(Game.Player(game.Shows[1])));
    }

    [Fact]
    public void RecordWritesTheServerTheMapAndTheSlot()
    {
        // Emerald takes piece 1, passes the save point, takes piece 2 and records twice.
        var game = new Game().Play(Game.Enter + "Space\nRightArrow\nSpace\nwait 30\n" + ToRecord + "Space\nshow\nSpace\nwait 2\nshow\n"
            + "Space\nRightArrow\nSpace\nwait 60\nshow\nRightArrow\nSpace\nwait 60\nshow\n" + ToPiece1 + "show\n");
        // Shows[0] is the record window, opened with Space at the record point.
        string record = game.Shows[0];
        Assert.Contains("text=\"현재 2  /  총 3\"", Game.Line(record, Record + "/ServerPieceState"));
        Assert.Contains("text=\"하135 접근 가능\"", Game.Line(record, Record + "/RouterPointState"));
        Assert.True(Plays(record, "RecordPointActive"));
        // The second Space closes the record window.
        Assert.Null(Game.Line(game.Shows[1], Record));

        string map = game.Shows[2];
        Assert.StartsWith("SelectServer", map);
        // Pieces 0 and 1 take Emerald's colour, the character that recorded them; piece 2 is still
        // grey.
        Assert.Contains(Emerald, Game.Line(map, Icon + "0/Piece0"));
        Assert.Contains(Emerald, Game.Line(map, Icon + "0/Piece1"));
        Assert.Contains(Grey, Game.Line(map, Icon + "0/Piece2"));
        Assert.Contains(Skyblue, Game.Line(map, Icon + "1"));
        // Picking icon 1 on the map enters the server named in the router state.
        Assert.StartsWith("하135", game.Shows[3]);
        Assert.Contains("sprite=RouterPointActive", Game.Line(game.Shows[4], Area2 + "RouterPoint"));
        // That router point was already recorded, so it shows active without a fresh notice.
        Assert.False(Notice(game.Shows[4], "RouterPointActive"));

        // Only piece 1 had passed a save point, once, however often it was recorded.
        game.Play(Game.ToMenu + "Space\nshow\n");
        // Asserting an exact fill value makes any change in how many pieces count toward the
        // slot's progress show up as a different number.
        Assert.Contains("fill=0.979", Game.Line(game.LastShow, "UISystem/FileSelect/FileSelectWindow/IconList/FileIcon0/Progress"));
    }

    [Fact]
    public void ChangePointChangesToItsCharacterAndItsSuite()
    {
        // Shows[0] is one frame after the change, Shows[1] after it settles, and Shows[2] after
        // pressing Space again.
        var game = new Game().Play(Game.Enter + ToChange + "Space\nwait 1\nshow\nwait 30\nshow\nSpace\nwait 1\nshow\n");
        string show = game.Shows[0];
        Assert.True(Plays(show, "ChangePointActive"));
        Assert.NotNull(Game.Line(show, "Player/ChangeEffect"));
        // Only the suite for the new character is present in room 2.
        Assert.NotNull(Game.Line(show, Area2 + "CharacterSpecificSuite/EmeraldSuite"));
        Assert.Null(Game.Line(show, Area2 + "CharacterSpecificSuite/SkyblueSuite"));
        Assert.Contains(Emerald, Game.Player(game.Shows[1]));
        // Pressing Space again as the same character gives the identical-character notice instead
        // of a change.
        Assert.True(Notice(game.Shows[2], "IdenticalCharacter"));
    }

    [Fact]
    public void InclusivePointOpensThePickerAndAnIconChangesCharacter()
    {
        // Holding Up after Space at the start opens the picker; RightArrow and Space then choose
        // the second icon.
        var game = new Game().Play(Game.Enter + "Space\nhold UpArrow 10\nshow\nRightArrow\nSpace\nwait 30\nshow\n");
        string picker = game.Shows[0];
        const string List = "UISystem/InclusiveChange/InclusiveChangeWindow/IconList/CharacterIcon";
        Assert.Contains(Skyblue, Game.Line(picker, List + "0/CharacterImage"));
        Assert.Contains(Emerald, Game.Line(picker, List + "1/CharacterImage"));
        // While the picker is open, the player stays at the start position with no velocity.
        Assert.Contains("pos=(-12,-8.5) velocity=(0,0)", Game.Player(picker));
        Assert.Null(Game.Line(game.LastShow, "UISystem/InclusiveChange/InclusiveChangeWindow"));
        Assert.Contains(Emerald, Game.Player(game.LastShow));
    }

    [Fact]
    public void FormulaSuiteHidesBelowTheSlotsFormulaOnEveryStart()
    {
        const string Suite = "AreaSystem/Area1/PlayFormulaSpecificSuite";
        // A plain start shows the suite, so its absence below is due to this slot's formula.
        Assert.NotNull(Game.Line(new Game().Play(Game.Enter + "show\n").LastShow, Suite));
        var game = new Game().Play(Elevation + "show\n");
        Assert.Null(Game.Line(game.LastShow, Suite));
        // The slot chosen again on a new start keeps its formula.
        game.Play(Game.ToMenu + "Space\nSpace\nSpace\nwait 30\nSpace\nwait 45\nshow\n");
        Assert.StartsWith("하123", game.LastShow);
        Assert.Null(Game.Line(game.LastShow, Suite));
    }

    [Fact]
    public void SkillWorksInsideAZoneUntilEveryOverlappingZoneIsLeft()
    {
        // Room 1's zone, then room 2's pair: out of one, still in the other, then out of both.
        var game = new Game().Play(Game.Enter + "hold RightArrow 50\nwait 30\nSpace\nwait 3\nshow\n"
            + "hold RightArrow 211\nwait 30\nhold LeftArrow 6\nwait 30\nshow\nSpace\nwait 3\nshow\nwait 30\nSpace\nwait 3\nshow\n");
        // Dashing in room 1's zone sets a horizontal velocity of 36.
        Assert.Contains("velocity=(36,0)", Game.Player(game.Shows[0]));
        Assert.True(Plays(game.Shows[0], "PlayerSkillDash"));
        Assert.Contains("sprite=SkillPointAActive", Game.Line(game.Shows[1], Area2 + "SkillPointA"));
        Assert.Contains("sprite=SkillPointBUnactive", Game.Line(game.Shows[1], Area2 + "SkillPointB"));
        // After stepping left out of zone A, the dash still works, now leftward, because the
        // player is still inside zone B.
        Assert.Contains("velocity=(-36,0)", Game.Player(game.Shows[2]));
        // Outside both zones, Space gives no dash velocity.
        Assert.Contains("velocity=(0,-1.2)", Game.Player(game.Shows[3]));
    }
}
