/*
 * Drives scripted sessions from a fresh save slot into the server-select map and checks text
 * snapshots of its scene. The snapshots cover icon colours and texts, which icon is selected, how
 * the list moves, entering a server, and the packet strips that cross the map. Each test gives a
 * new Game a newline-separated script of key presses, holds, waits and show commands. It then
 * reads lines by object path through Game.Line or Game.Lines and positions through Game.Pos.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Icon paths are this prefix plus the icon index, so Icon + 0 + "/Text" gives
    /// ".../ServerIcon0/Text".
    /// </summary>
    const string Icon = "UISystem/ServerSelect/IconList/ServerIcon";
    const string List = "UISystem/ServerSelect/IconList";

    /// <summary>
    /// An icon counts as selected when the snapshot has a line for its SelectEffect child; a null
    /// from Game.Line means no such line.
    /// </summary>
    static bool Lit(string show, int icon) { return Game.Line(show, Icon + icon + "/SelectEffect") != null; }

    [Fact]
    public void MapCopiesTheIconTableAndShowsEachServer()
    {
        // The script ends with a single show, so LastShow holds the map as first drawn.
        var game = new Game().Play(Game.NewSlot + "show\n");
        Assert.True(File.Exists(Path.Combine(game.DataPath, "Files", "PlayInformation", "서류철1", "ServerManager", "ServerIconsInformation")));
        string show = game.LastShow;
        Assert.Contains("color=RGBA(0.322, 0.714, 0.949, 1.000)", Game.Line(show, Icon + "0"));
        Assert.Contains("text=\"하123\"", Game.Line(show, Icon + "0/Text"));
        Assert.Contains("color=RGBA(0.706, 0.706, 0.706, 1.000)", Game.Line(show, Icon + "0/Piece2"));
        // Icon 1 has the same RGB as icon 0 but alpha 0.580, and its pieces take the same lowered
        // alpha.
        Assert.Contains("color=RGBA(0.322, 0.714, 0.949, 0.580)", Game.Line(show, Icon + "1"));
        Assert.Contains("color=RGBA(0.706, 0.706, 0.706, 0.580)", Game.Line(show, Icon + "1/Piece0"));
        Assert.Null(Game.Line(show, Icon + "2/Piece0"));
        Assert.True(Lit(show, 0));
        Assert.False(Lit(show, 1));
        // RouterLine0 carries no color field at all, while RouterLine1 is white at the same 0.580
        // alpha as the dimmed icon.
        Assert.DoesNotContain("color=", Game.Line(show, List + "/RouterLine0/Line"));
        Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.580)", Game.Line(show, List + "/RouterLine1/Line"));
    }

    [Fact]
    public void ArrowsFollowTheIconLinksAndTheListEasesTowardTheSelection()
    {
        // Shows[0] follows LeftArrow, Shows[1] and Shows[2] come 1 and 31 waits after RightArrow,
        // and Shows[3] follows Escape.
        var game = new Game().Play(Game.NewSlot + "LeftArrow\nshow\nRightArrow\nwait 1\nshow\nwait 30\nshow\nEscape\nshow\n");
        Assert.True(Lit(game.Shows[0], 0));
        Assert.True(Lit(game.Shows[1], 1));
        Assert.False(Lit(game.Shows[1], 0));
        // After one wait the list x is near -40 and after 30 more near -200, so it covers only
        // part of the distance in the first step.
        float first = Game.Pos(Game.Line(game.Shows[1], List)).x, later = Game.Pos(Game.Line(game.Shows[2], List)).x;
        Assert.InRange(first, -41, -39);
        Assert.InRange(later, -200, -199);
        // Escape on the map leaves this text in Output, and icon 1 stays selected afterwards.
        Assert.Contains("Add UI of this type first", game.Output);
        Assert.True(Lit(game.Shows[3], 1));
    }

    [Fact]
    public void BackOnTheMapTheListStartsWithTheCurrentServerCentred()
    {
        // After only 4 waits the list already sits near -200, unlike the gradual approach when the
        // selection changes on the map.
        var game = new Game().Play(Game.Into135 + "Escape\nDownArrow\nDownArrow\nSpace\nwait 4\nshow\n");
        Assert.StartsWith("SelectServer", game.LastShow);
        Assert.InRange(Game.Pos(Game.Line(game.LastShow, List)).x, -201, -199);
    }

    [Fact]
    public void SpaceEntersAnAccessibleServerThroughLoadServer()
    {
        // Space on icon 1 is refused, with no loading UI. Back on icon 0, Space brings up the
        // loading UI within 3 waits, and 40 more reach the server scene.
        var game = new Game().Play(Game.NewSlot + "RightArrow\nSpace\nshow\nLeftArrow\nSpace\nwait 3\nshow\nwait 40\nshow\n");
        Assert.Contains("Server is not accessible", game.Output);
        Assert.StartsWith("SelectServer", game.Shows[0]);
        Assert.Null(Game.Line(game.Shows[0], "SceneSystem/LoadingUI"));
        Assert.NotNull(Game.Line(game.Shows[1], "SceneSystem/LoadingUI"));

        // The server scene shows the player at (-12, -8.5) in icon 0's colour, with area 1 but not
        // area 2 active and the matching scenery and music.
        string show = game.Shows[2];
        Assert.StartsWith("하123", show);
        Assert.True(File.Exists(Path.Combine(game.DataPath, "Files", "PlayInformation", "서류철1", "Server", "하123")));
        Assert.Null(Game.Line(show, "SceneSystem/LoadingUI"));
        Assert.NotNull(Game.Line(show, "UISystem/EscMenu"));
        Assert.Null(Game.Line(show, "LoadSystem"));
        string player = Game.Line(show, "Player");
        Assert.Equal((-12f, -8.5f), Game.Pos(player));
        Assert.Contains("color=RGBA(0.322, 0.714, 0.949, 1.000)", player);
        Assert.NotNull(Game.Line(show, "AreaSystem/Area1"));
        Assert.Null(Game.Line(show, "AreaSystem/Area2"));
        Assert.NotNull(Game.Line(show, "ServerSceneCamera/Sceneries/Scenery시"));
        Assert.Null(Game.Line(show, "ServerSceneCamera/Sceneries/Scenery나"));
        Assert.Contains(game.Shows[2].Split('\n'), l => l.StartsWith("AudioSystem/Music/") && l.Contains("plays=Server시"));
    }

    [Fact]
    public void PacketStripsCrossTheMapAndReturnToThePool()
    {
        // Shows[0] is taken after 100 waits, Shows[1] one wait later, and Shows[2] after 900 more.
        var game = new Game().Play(Game.NewSlot + "wait 100\nshow\nwait 1\nshow\nwait 900\nshow\n");
        string[] first = Game.Lines(game.Shows[0], "PacketStripCurator/PacketStrip(Clone)");
        Assert.Single(first);
        Assert.Contains("velocity=", first[0]);
        var (x0, y0) = Game.Pos(first[0]);
        var (x1, y1) = Game.Pos(Game.Line(game.Shows[1], "PacketStripCurator/PacketStrip(Clone)"));
        // The sum of the x and y changes over one wait must lie between 0.11 and 0.16.
        Assert.InRange(Math.Abs(x1 - x0) + Math.Abs(y1 - y0), 0.11f, 0.16f);

        string[] later = Game.Lines(game.Shows[2], "PacketStripCurator/PacketStrip(Clone)");
        Assert.InRange(later.Length, 2, 4);
        foreach (string strip in later)
        {
            var (x, y) = Game.Pos(strip);
            // After 900 waits every strip still lies within 20.2 of the origin on both axes.
            Assert.True(Math.Abs(x) <= 20.2f && Math.Abs(y) <= 20.2f, strip);
        }
    }
}
