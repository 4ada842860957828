/*
 * Covers play inside a server, reached through Game.Enter. CharacterTests picks each character
 * with Game.Pick(n) and checks its movement velocity, facing flags, skill effects and skill
 * sounds. PlayTests covers camera and area switching, room groups, the Escape menu and its record
 * check, the Q guide, damage and respawn, notice timing and particles. Each test runs one script
 * through Game.Play and reads Shows in the order of its show commands, mostly through the player
 * line from Game.Player. Sound events are read from lines under AudioSystem/SFX_Player.
 */
using System;
using System.Linq;
using Xunit;

public class CharacterTests
{
    /// <summary>
    /// The space after the clip name keeps a prefix from matching a longer clip name; "PlayerJump"
    /// does not match "plays=PlayerJumpX ".
    /// </summary>
    static bool Sound(string show, string clip) { return show.Split('\n').Any(l => l.StartsWith("AudioSystem/SFX_Player/") && l.Contains("plays=" + clip + " ")); }

    [Fact]
    public void SkyblueWalksSlowerWithShiftJumpsAndDashesInASkillZone()
    {
        // Shows[0] to Shows[4] follow, in order, a plain walk, a walk with LeftShift, a jump,
        // Space in the skill zone and a walk back to the left.
        var game = new Game().Play(Game.Enter + "hold RightArrow 20\nshow\nhold LeftShift+RightArrow 20\nshow\nhold UpArrow 20\nshow\nwait 40\nhold RightArrow 15\nSpace\nshow\nhold LeftArrow 30\nshow\n");
        Assert.Contains("velocity=(12,", Game.Player(game.Shows[0]));
        // Holding LeftShift drops the horizontal speed from 12 to 7.
        Assert.Contains("velocity=(7,", Game.Player(game.Shows[1]));
        Assert.True(Game.Pos(Game.Player(game.Shows[2])).y > -5.5f);
        Assert.True(Sound(game.Shows[2], "PlayerJump"));
        Assert.Contains("velocity=(42,0)", Game.Player(game.Shows[3]));
        Assert.True(Sound(game.Shows[3], "PlayerSkillDash"));
        Assert.Contains("flipX", Game.Player(game.Shows[4]));
        // While facing right after the dash, the player line carries no flipX.
        Assert.DoesNotContain("flipX", Game.Player(game.Shows[3]));
    }

    [Fact]
    public void EmeraldFliesInEightDirectionsAndFiresPacketsInASkillZone()
    {
        // Shows[0] is taken while flying up-right; Shows[1] follows a short up-right hold and then
        // Space.
        var game = new Game().Play(Game.Enter + Game.Pick(1) + "hold UpArrow+RightArrow 20\nshow\nhold DownArrow+RightArrow 25\nwait 10\nhold UpArrow+RightArrow 2\nwait 10\nSpace\nwait 3\nshow\n");
        // A diagonal gives 12 on each axis, the same speed per axis as a single direction.
        Assert.Contains("velocity=(12,12)", Game.Player(game.Shows[0]));
        Assert.Contains("color=RGBA(0.000, 0.816, 0.635, 1.000)", Game.Player(game.Shows[0]));
        // The fired packet travels at 22 per axis along the last diagonal held, up-right.
        Assert.Contains(Game.Lines(game.Shows[1], "PacketCurator/Packet(Clone)"), l => l.Contains("velocity=(22,22)"));
        Assert.True(Sound(game.Shows[1], "PlayerSkillFireOrQuantumJumpFinish"));
    }

    [Fact]
    public void CoralpinkRunsOnItsOwnAndTurnsGravityOntoAWall()
    {
        // No arrow is held, yet the character moves right at 12. After Space it ends at x exactly
        // 52.5 with y above -4, held against a wall.
        var game = new Game().Play(Game.Enter + Game.Pick(2) + "wait 30\nshow\nwait 288\nSpace\nwait 30\nshow\n");
        Assert.Contains("velocity=(12,", Game.Player(game.Shows[0]));
        var (x, y) = Game.Pos(Game.Player(game.Shows[1]));
        Assert.Equal(52.5f, x);
        Assert.True(y > -4, Game.Player(game.Shows[1]));
        Assert.True(Sound(game.Shows[1], "PlayerSkillChangeGravityAxis"));
    }

    [Fact]
    public void PinkTeleportsToABoxInReachAndEndures()
    {
        // Shows[0] is at the start, Shows[1] after two RightArrow presses 40 waits apart, Shows[2]
        // two waits after Space and Shows[3] 40 waits later.
        var game = new Game().Play(Game.Enter + Game.Pick(3) + "show\nRightArrow\nwait 40\nRightArrow\nshow\nSpace\nwait 2\nshow\nwait 40\nshow\n");
        Assert.Equal((-11f, -8.5f), Game.Pos(Game.Player(game.Shows[0])));
        // The two RightArrow presses move the character from x -11 to -3 without changing y.
        Assert.Equal((-3f, -8.5f), Game.Pos(Game.Player(game.Shows[1])));
        // The trail between the two places shrinks across its thin axis.
        Assert.Contains("scale=(20.64,4)", Game.Line(game.Shows[1], "ParticleSystem/Particle(Clone)"));
        Assert.Contains("scale=(20.64,3.6)", Game.Line(game.Shows[2], "ParticleSystem/Particle(Clone)"));
        // Right after Space the skill effect line has no color field; 40 waits later its alpha is
        // 0.
        Assert.DoesNotContain("color=", Game.Line(game.Shows[2], "Player/SkillEffect"));
        Assert.True(Sound(game.Shows[2], "PlayerSkillEndure"));
        Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.000)", Game.Line(game.Shows[3], "Player/SkillEffect"));
    }

    [Fact]
    public void LightBrownReversesGravityAndTurnsItsAxisInASkillZone()
    {
        // UpArrow flips gravity, so after 90 waits the character rests at y 8.5, the mirror of the
        // floor at -8.5, and carries flipY.
        var game = new Game().Play(Game.Enter + Game.Pick(4) + "UpArrow\nwait 90\nshow\nDownArrow\nwait 60\nhold RightArrow 45\nwait 20\nSpace\nwait 40\nshow\n");
        string up = Game.Player(game.Shows[0]);
        Assert.Equal(8.5f, Game.Pos(up).y);
        Assert.Contains("flipY", up);
        // Gravity now pulls along x: the character falls sideways at the terminal speed.
        Assert.True(Game.Pos(Game.Player(game.Shows[1])).x > 0.5f);
        Assert.Contains("velocity=(12,0)", Game.Player(game.Shows[1]));
        Assert.True(Sound(game.Shows[1], "PlayerSkillChangeGravityAxis"));
    }

    [Fact]
    public void DandelionKeepsMovingAndQuantumJumpsInASkillZone()
    {
        // Shows[0] is taken 29 waits after Space and Shows[1] two waits later.
        var game = new Game().Play(Game.Enter + Game.Pick(5) + "UpArrow\nwait 9\nRightArrow\nwait 40\nSpace\nwait 29\nshow\nwait 2\nshow\n");
        float before = Game.Pos(Game.Player(game.Shows[0])).x, after = Game.Pos(Game.Player(game.Shows[1])).x;
        Assert.Contains("velocity=(0,0)", Game.Player(game.Shows[0]));
        // The character is still at velocity (0,0) but then moves 3.5 to 3.8 in x within two
        // waits.
        Assert.InRange(after - before, 3.5f, 3.8f);
    }

    [Fact]
    public void JadeblueFloatsWhileHoldingUpAndJetsInASkillZone()
    {
        var game = new Game().Play(Game.Enter + Game.Pick(6) + "hold UpArrow 60\nshow\nwait 60\nhold RightArrow 55\nwait 20\nhold Space 2\nwait 40\nshow\n");
        // Holding UpArrow keeps the fall at a steady 3 per step.
        Assert.Contains("velocity=(0,-3)", Game.Player(game.Shows[0]));
        Assert.True(Game.Pos(Game.Player(game.Shows[1])).y > -7);
        Assert.True(Sound(game.Shows[1], "PlayerSkillJet"));
    }

    [Fact]
    public void IvoryTurnsAndDrivesAndUsesItsSkill()
    {
        // Shows[0] to Shows[3] follow UpArrow, RightArrow, UpArrow again, and a last UpArrow hold
        // followed by Space.
        var game = new Game().Play(Game.Enter + Game.Pick(7) + "hold UpArrow 20\nshow\nhold RightArrow 20\nshow\nhold UpArrow 20\nshow\nhold UpArrow 20\nwait 20\nSpace\nshow\n");
        Assert.Contains("velocity=(0,12)", Game.Player(game.Shows[0]));
        Assert.Contains("rot=-90", Game.Player(game.Shows[1]));
        // After the turn to rot -90, UpArrow moves along x at 12, so UpArrow drives along the
        // current heading.
        Assert.Contains("velocity=(12,0)", Game.Player(game.Shows[2]));
        Assert.True(Sound(game.Shows[3], "PlayerSkillDeokdam"), game.Shows[3]);
    }
}

public class PlayTests
{
    [Fact]
    public void CameraHoldsAtARoomCentreFollowsWithinAGroupAndCrossingSwitchesTheArea()
    {
        // Shows[0] to Shows[2] follow 100 steps right, another 100 right and 50 up.
        var game = new Game().Play(Game.Enter + Game.Pick(1) + "hold RightArrow 100\nshow\nhold RightArrow 100\nshow\nhold UpArrow 50\nshow\n");
        Assert.True(Game.Pos(Game.Player(game.Shows[0])).x > 5);
        // Although the player is past x 5, the camera stays at the centre of the first room.
        Assert.Equal((0f, 0f), Game.Pos(Game.Line(game.Shows[0], "ServerSceneCamera")));
        Assert.NotNull(Game.Line(game.Shows[0], "AreaSystem/Area1"));
        Assert.Null(Game.Line(game.Shows[0], "AreaSystem/Area2"));
        Assert.True(Game.Pos(Game.Player(game.Shows[1])).x > 18);
        Assert.Equal((36f, 0f), Game.Pos(Game.Line(game.Shows[1], "ServerSceneCamera")));
        Assert.Null(Game.Line(game.Shows[1], "AreaSystem/Area1"));
        Assert.NotNull(Game.Line(game.Shows[1], "AreaSystem/Area2"));
        // Room 3 above belongs to room 2's group, so the camera follows upward.
        float y = Game.Pos(Game.Player(game.Shows[2])).y;
        Assert.True(y > 0);
        // Inside the group the camera keeps x at 36 and takes the player's y.
        Assert.Equal((36f, y), Game.Pos(Game.Line(game.Shows[2], "ServerSceneCamera")));
    }

    [Fact]
    public void RoomsOfAGroupOpenAndCloseTogether()
    {
        // In 하123 rooms 2 to 5 make a square of one group.
        var game = new Game().Play(Game.Enter + "hold RightArrow 200\nshow\nhold LeftArrow 100\nshow\n");
        // After 200 steps right all four rooms are active; after 100 back left none are.
        for (int id = 2; id <= 5; id++)
        {
            Assert.NotNull(Game.Line(game.Shows[0], "AreaSystem/Area" + id));
            Assert.Null(Game.Line(game.Shows[1], "AreaSystem/Area" + id));
        }

        // In 하135 room 2 has its group's rooms 3 above and 4 beside it; room 5 is of another group.
        var other = new Game().Play(Game.Into135 + "hold RightArrow 200\nshow\n");
        Assert.NotNull(Game.Line(other.LastShow, "AreaSystem/Area3"));
        Assert.NotNull(Game.Line(other.LastShow, "AreaSystem/Area4"));
        Assert.Null(Game.Line(other.LastShow, "AreaSystem/Area5"));
    }

    [Fact]
    public void EscapePausesAndTheMenuResumesOpensSettingsOrLeavesForTheMap()
    {
        const string menu = "UISystem/EscMenu/EscMenuWindow";
        // Shows[0] has the menu open, Shows[1] follows Space on the first item and a short walk,
        // Shows[2] follows the menu's next item, and Shows[3] follows the map entry.
        var game = new Game().Play(Game.Enter + "Escape\nshow\nSpace\nhold RightArrow 10\nshow\nEscape\nDownArrow\nSpace\nshow\nEscape\nDownArrow\nSpace\nwait 30\nshow\n");
        // A snapshot's first line carries the time scale, which is 0 while the menu is open.
        Assert.Contains("timeScale 0", game.Shows[0].Split('\n')[0]);
        Assert.NotNull(Game.Line(game.Shows[0], menu));
        Assert.Contains("timeScale 1", game.Shows[1].Split('\n')[0]);
        Assert.Null(Game.Line(game.Shows[1], menu));
        Assert.True(Game.Pos(Game.Player(game.Shows[1])).x > -12);
        Assert.NotNull(Game.Line(game.Shows[2], "UISystem/Setting/SettingWindow"));
        Assert.NotNull(Game.Line(game.Shows[2], menu));
        Assert.StartsWith("SelectServer", game.Shows[3]);
        Assert.Contains("timeScale 1", game.Shows[3].Split('\n')[0]);
    }

    [Fact]
    public void WithUnrecordedProgressTheMapButtonAsksFirstAndLeavingRestoresTime()
    {
        const string check = "UISystem/RecordCheck/RecordCheckWindow";
        // The map entry is two items down; Space on the record-check window's first choice returns
        // to the still paused menu. Reopening it and choosing the other option with RightArrow and
        // Space leaves for the map.
        var game = new Game().Play(Game.Enter + "hold RightArrow 165\nwait 30\nEscape\nDownArrow\nDownArrow\nSpace\nshow\nSpace\nshow\nSpace\nRightArrow\nSpace\nwait 40\nshow\n");
        Assert.NotNull(Game.Line(game.Shows[0], check));
        Assert.Null(Game.Line(game.Shows[1], check));
        Assert.NotNull(Game.Line(game.Shows[1], "UISystem/EscMenu/EscMenuWindow"));
        Assert.Contains("timeScale 0", game.Shows[1].Split('\n')[0]);
        Assert.StartsWith("SelectServer", game.Shows[2]);
        Assert.Contains("timeScale 1", game.Shows[2].Split('\n')[0]);
    }

    [Fact]
    public void QShowsTheCurrentGuideWhichFollowsChangesRetriesAndGravity()
    {
        const string guide = "UISystem/PresentCharacter/";
        // Q toggles the guide between Shows[0] and Shows[1]; picking character 4 swaps the guide,
        // UpArrow turns its element, and R brings back the first guide.
        var game = new Game().Play(Game.Enter + "Q\nshow\nQ\nshow\nQ\n" + Game.Pick(4) + "show\nUpArrow\nwait 2\nshow\nR\nshow\n");
        Assert.NotNull(Game.Line(game.Shows[0], guide + "SkyblueGuide/SkillPage"));
        Assert.Null(Game.Line(game.Shows[1], guide + "SkyblueGuide"));
        Assert.Null(Game.Line(game.Shows[2], guide + "SkyblueGuide"));
        Assert.Contains("rot=90", Game.Line(game.Shows[2], guide + "LightBrownGuide/SkillPage/Element"));
        // Reversing gravity turns the guide element from rot 90 to rot 270.
        Assert.Contains("rot=270", Game.Line(game.Shows[3], guide + "LightBrownGuide/SkillPage/Element"));
        Assert.NotNull(Game.Line(game.Shows[4], guide + "SkyblueGuide"));
        Assert.Null(Game.Line(game.Shows[4], guide + "LightBrownGuide"));

        // Damage hides the guide; one Q shows it again.
        var damaged = new Game().Play(Game.Enter + "Q\nhold LeftArrow 30\nshow\nQ\nshow\n");
        Assert.Null(Game.Line(damaged.Shows[0], guide + "SkyblueGuide"));
        Assert.NotNull(Game.Line(damaged.Shows[1], guide + "SkyblueGuide"));
    }

    [Fact]
    public void AHazardDamagesAndRRespawnsAtTheSaveWithTheSavedCharacter()
    {
        // Walking left from the start reaches a hazard, and R respawns the player.
        var game = new Game().Play(Game.Enter + Game.Pick(1) + "hold LeftArrow 30\nshow\nR\nshow\n");
        string dead = game.Shows[0];
        Assert.Contains("color=RGBA(0.000, 0.816, 0.635, 0.000)", Game.Player(dead));
        // On damage the player goes fully transparent and its x jumps past 800, with 8 particles
        // and a retry notice.
        Assert.True(Game.Pos(Game.Player(dead)).x > 800);
        Assert.Contains(dead.Split('\n'), l => l.StartsWith("AudioSystem/SFX_Player/") && l.Contains("plays=PlayerDamaged"));
        Assert.Equal(8, Game.Lines(dead, "ParticleSystem/Particle(Clone)").Length);
        Assert.NotNull(Game.Line(dead, "UISystem/Notification/RetryInformation"));
        string back = Game.Player(game.Shows[1]);
        Assert.Equal((-12f, -8.5f), Game.Pos(back));
        Assert.Contains("color=RGBA(0.322, 0.714, 0.949, 1.000)", back);
        // After respawn the colour and child states match the first character, not the one picked
        // by Pick(1).
        Assert.Contains("Player2:off", back);
        Assert.DoesNotContain("Player1:off", back);
        Assert.Null(Game.Line(game.Shows[1], "UISystem/Notification/RetryInformation"));
    }

    [Fact]
    public void NoticesHideAfterTheirDelay()
    {
        // The notice is still visible 100 waits after damage and gone 20 waits later.
        var game = new Game().Play(Game.Enter + "hold LeftArrow 30\nwait 100\nshow\nwait 20\nshow\n");
        Assert.NotNull(Game.Line(game.Shows[0], "UISystem/Notification/RetryInformation"));
        Assert.Null(Game.Line(game.Shows[1], "UISystem/Notification/RetryInformation"));
    }

    [Fact]
    public void ParticlesFadeAndReturnToTheGrowingPoolAndTheSettingTurnsThemOff()
    {
        // Walks into the skill zone, uses the skill and waits three steps.
        const string dash = "hold RightArrow 45\nSpace\nwait 3\n";
        var game = new Game().Play(Game.Enter + dash + "show\nwait 60\nshow\nhold LeftArrow 30\nSpace\nwait 3\nshow\n");
        string[] trail = Game.Lines(game.Shows[0], "ParticleSystem/Particle(Clone)");
        Assert.InRange(trail.Length, 3, 4);
        // At least one trail particle has the blue channel at 0.949 and an alpha below 1, so it is
        // fading.
        Assert.Contains(trail, l => l.Contains("0.949, 0.") && !l.Contains("0.949, 1.000)"));
        // After 60 waits no particle is left, while the second use in Shows[2] creates new ones.
        Assert.Empty(Game.Lines(game.Shows[1], "ParticleSystem/Particle(Clone)"));
        Assert.NotEmpty(Game.Lines(game.Shows[2], "ParticleSystem/Particle(Clone)"));

        // This key sequence goes through the Escape menu into settings and changes a setting
        // before the same dash; after it, the dash shows no particles.
        var off = new Game().Play(Game.Enter + "Escape\nDownArrow\nSpace\nDownArrow\nDownArrow\nDownArrow\nSpace\nSpace\nEscape\nEscape\nEscape\n" + dash + "show\n");
        Assert.Empty(Game.Lines(off.LastShow, "ParticleSystem/Particle(Clone)"));
    }
}
