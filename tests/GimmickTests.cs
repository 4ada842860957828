using System;
using System.Linq;
using Xunit;

/// <summary>The gimmicks of the server scene 하123, played through key scripts (layout in example/Gimmicks.cs).</summary>
public class GimmickTests
{
    /// <summary>At the start: the picker's second character, Emerald, who flies with the arrows.</summary>
    const string Emerald = "Space\nRightArrow\nSpace\n";

    const string A1 = "AreaSystem/Area1/", A2 = "AreaSystem/Area2/";
    const string Semi = "color=RGBA(1.000, 1.000, 1.000, 0.300)";

    static bool Shown(string show, string path) { return Game.Line(show, path) != null; }

    static bool Damaged(string show) { return Game.Pos(Game.Line(show, "Player")).x > 700; }

    /// <summary>Position and velocity of every active packet.</summary>
    static (float x, float y, string velocity)[] Packets(string show)
    {
        return Game.Lines(show, "PacketCurator/Packet(Clone)")
            .Select(l => (Game.Pos(l).x, Game.Pos(l).y, l.Substring(l.IndexOf("velocity=") + 9).Split(' ')[0])).ToArray();
    }

    [Fact]
    public void LampsOpenTheGateOnlyWhileAllAreLit()
    {
        var game = new Game().Play(Game.Enter + Emerald + "hold LeftArrow 10\nwait 5\nshow\nwait 70\nshow\nhold RightArrow 20\nwait 5\nshow\n"
            + "hold LeftArrow 20\nwait 5\nshow\nhold UpArrow 50\nhold LeftArrow 15\nwait 10\nshow\n");
        string[] s = game.Shows;
        const string Lamps = A1 + "LampGate/";
        Assert.True(Shown(s[0], Lamps + "LampA/Bar"));
        Assert.False(Shown(s[0], Lamps + "LampB/Bar"));
        Assert.False(Shown(s[1], Lamps + "LampA/Bar"));
        Assert.True(Shown(s[2], Lamps + "LampB/Bar"));
        for (int i = 0; i < 3; i++) Assert.DoesNotContain("color=", Game.Line(s[i], Lamps + "Gate"));

        Assert.Contains(Semi, Game.Line(s[3], Lamps + "Gate"));
        Assert.False(Shown(s[3], Lamps + "LampA/Bar") || Shown(s[3], Lamps + "LampB/Bar"));
        // Up beside the gate, then left through it to the wall.
        Assert.Equal((-16.5f, 1.5f), Game.Pos(Game.Line(s[4], "Player")));
    }

    [Fact]
    public void PlateSwitchRaisesItsColplatesAndATouchedPlateDropsWhenItsBarRunsOut()
    {
        var game = new Game().Play(Game.Enter + Emerald + "hold UpArrow 42\nhold RightArrow 160\nwait 5\nshow\nhold RightArrow 35\nshow\n"
            + "hold RightArrow 15\nwait 5\nshow\nhold UpArrow 20\nshow\nwait 70\nshow\nhold UpArrow 10\nwait 5\nshow\n");
        string[] s = game.Shows;
        const string Set = A2 + "PlateSwitchSet/";
        Assert.Contains("sprite=PlateSwitchUnactive", Game.Line(s[0], Set + "PlateSwitch"));
        Assert.Contains(Semi, Game.Line(s[0], Set + "ColplateA"));
        Assert.Contains(Semi, Game.Line(s[0], Set + "ColplateB"));

        Assert.Contains("sprite=PlateSwitchActive", Game.Line(s[1], Set + "PlateSwitch"));
        Assert.DoesNotContain("color=", Game.Line(s[1], Set + "ColplateA"));
        Assert.DoesNotContain("color=", Game.Line(s[1], Set + "ColplateB"));
        Assert.Contains(Game.Lines(s[1], "ParticleSystem/Particle(Clone)"), l => Game.Pos(l) == (30f, 3f));
        Assert.Contains("sprite=PlateSwitchUnactive", Game.Line(s[2], Set + "PlateSwitch"));

        // Stopped under plate A, whose bar starts; B is not touched.
        Assert.Equal(2.25f, Game.Pos(Game.Line(s[3], "Player")).y);
        Assert.True(Shown(s[3], Set + "ColplateA/Bar"));
        Assert.False(Shown(s[3], Set + "ColplateB/Bar"));
        Assert.Contains(Semi, Game.Line(s[4], Set + "ColplateA"));
        Assert.False(Shown(s[4], Set + "ColplateA/Bar"));
        Assert.DoesNotContain("color=", Game.Line(s[4], Set + "ColplateB"));
        Assert.True(Game.Pos(Game.Line(s[5], "Player")).y > 3.25f);
    }

    [Fact]
    public void PerceivePlatesAreSolidOnlyWhileTheGazePointsTheirWay()
    {
        var game = new Game().Play(Game.Enter + "show\nLeftArrow\nshow\nRightArrow\nshow\n");
        const string Plates = A1 + "PerceivePlateSuite/Plates/";
        foreach (var (show, solid, passable) in new[] { (0, "RightPlate", "LeftPlate"), (1, "LeftPlate", "RightPlate"), (2, "RightPlate", "LeftPlate") })
        {
            string s = game.Shows[show];
            Assert.DoesNotContain("color=", Game.Line(s, Plates + solid));
            Assert.DoesNotContain("color=", Game.Line(s, Plates + solid + "/Arrow"));
            Assert.Contains(Semi, Game.Line(s, Plates + passable));
            Assert.Contains(Semi, Game.Line(s, Plates + passable + "/Arrow"));
        }
    }

    [Fact]
    public void PulsarRunsBetweenItsEnds()
    {
        var game = new Game().Play(Game.Enter + string.Concat(Enumerable.Repeat("show\nwait 1\n", 150)));
        var states = game.Shows.Select(s => Game.Line(s, A1 + "PerceivePulsar"))
            .Select(l => (y: Game.Pos(l).y, up: l.Contains("velocity=(0,2)"), down: l.Contains("velocity=(0,-2)"))).ToArray();
        Assert.All(states, p => Assert.True(p.up || p.down));
        Assert.All(states, p => Assert.InRange(p.y, 4f, 7f));
        // Frames 263..412 hold one turn at the top (7) and one at the bottom (4), each leg 90 steps.
        int top = Array.FindIndex(states, p => p.down), bottom = Array.FindIndex(states, top, p => p.up);
        Assert.Equal(90, bottom - top);
        Assert.InRange(states[top].y, 6.9f, 7f);
        Assert.InRange(states[bottom].y, 4f, 4.1f);
        Assert.True(states[top - 1].up && states[top - 1].y > 6.9f);
        // The arrow flips with the direction.
        Assert.Contains("rot=90", Game.Line(game.Shows[top], A1 + "PerceivePulsar/Arrow"));
        Assert.Contains("rot=-90", Game.Line(game.Shows[bottom], A1 + "PerceivePulsar/Arrow"));

        // Its room closed while it went down; opened again, it runs a whole leg up with its arrow up.
        var back = new Game().Play(Game.Enter + "wait 100\nhold RightArrow 160\nhold LeftArrow 20\n" + string.Concat(Enumerable.Repeat("show\nwait 1\n", 95)));
        string[] again = back.Shows.Select(s => Game.Line(s, A1 + "PerceivePulsar")).ToArray();
        string arrow = Game.Line(back.Shows[0], A1 + "PerceivePulsar/Arrow");
        float rot = float.Parse(arrow.Substring(arrow.IndexOf("rot=") + 4).Split(' ')[0]);
        Assert.Equal(270f, (rot % 360 + 360) % 360);
        int turn = Array.FindIndex(again, l => l.Contains("velocity=(0,-2)"));
        Assert.InRange(Game.Pos(again[turn - 1]).y, 6.9f, 7f);
    }

    [Fact]
    public void SequencePlatesLightInTurnRunTheTimerAndOpenTheGate()
    {
        var game = new Game().Play(Game.Enter + Emerald + "hold UpArrow 42\nhold RightArrow 160\nhold UpArrow 30\nwait 5\nshow\n"
            + "hold RightArrow 35\nwait 5\nshow\nhold RightArrow 20\nwait 5\nshow\nhold RightArrow 20\nwait 5\nshow\nhold RightArrow 25\nwait 5\nshow\n");
        string[] s = game.Shows;
        const string Run = A2 + "SequenceCounter/SequencePlate", Dim = "color=RGBA(1.000, 1.000, 1.000, 0.314)";
        const string Start = "color=RGBA(0.502, 0.502, 1.000, 1.000)", Finish = "color=RGBA(1.000, 0.502, 0.502, 1.000)";
        Assert.Contains(Start, Game.Line(s[0], Run + "1"));
        Assert.Contains(Dim, Game.Line(s[0], Run + "2"));
        Assert.Contains("sprite=Count3", Game.Line(s[0], Run + "3/Count"));
        Assert.False(Shown(s[0], "UISystem/Timer/TimerWindow/TimerText0"));

        // Plate 1 stepped: plate 2 lit, its 180 ticks on the timer.
        Assert.Contains(Dim, Game.Line(s[1], Run + "1"));
        Assert.DoesNotContain("color=", Game.Line(s[1], Run + "2"));
        Assert.Contains("sprite=Count2", Game.Line(s[1], Run + "1/Count"));
        Assert.Contains("text=\"02:91\"", Game.Line(s[1], "UISystem/Timer/TimerWindow/TimerText0"));
        // Plate 2 stepped: the last plate shows the finish colour; the timer restarts with its 120.
        Assert.Contains(Finish, Game.Line(s[2], Run + "3"));
        Assert.Contains(Finish, Game.Line(s[2], Run + "3/Count"));
        Assert.Contains("sprite=Count1", Game.Line(s[2], Run + "2/Count"));
        Assert.Contains("text=\"01:90\"", Game.Line(s[2], "UISystem/Timer/TimerWindow/TimerText0"));
        // Plate 3 stepped: the gate opens, the timer closes, and the gate lets the player through.
        Assert.Contains(Semi, Game.Line(s[3], A2 + "SequenceCounter/SequenceGate"));
        Assert.Contains("sprite=Count0", Game.Line(s[3], Run + "3/Count"));
        Assert.False(Shown(s[3], "UISystem/Timer/TimerWindow/TimerText0"));
        Assert.True(Game.Pos(Game.Line(s[4], "Player")).x > 39.5f);
        Assert.False(Damaged(s[4]));
    }

    [Fact]
    public void WithEveryTimerBusyAStepIsRefusedAndATimerRunningOutDamages()
    {
        // Up through the first plates of the counters A and B, then along the run of three.
        var game = new Game().Play(Game.Enter + Emerald + "hold UpArrow 42\nhold RightArrow 175\nhold UpArrow 30\nwait 5\nshow\n"
            + "hold RightArrow 20\nwait 5\nshow\nhold RightArrow 20\nwait 5\nshow\nwait 200\nshow\n");
        string[] s = game.Shows;
        const string Timer = "UISystem/Timer/TimerWindow/TimerText", Run = A2 + "SequenceCounter/SequencePlate";
        Assert.True(Shown(s[0], Timer + "1") && !Shown(s[0], Timer + "2"));
        Assert.Contains("text=\"02:91\"", Game.Line(s[1], Timer + "2"));
        Assert.False(Shown(s[1], "UISystem/Notification/AllTimerActive"));

        Assert.True(Shown(s[2], "UISystem/Notification/AllTimerActive"));
        Assert.DoesNotContain("color=", Game.Line(s[2], Run + "2"));
        Assert.Contains("sprite=Count2", Game.Line(s[2], Run + "2/Count"));
        Assert.Contains("text=\"02:50\"", Game.Line(s[2], Timer + "2"));

        // Plate 2's 180 ticks ran out: the character is damaged and every timer closes.
        Assert.True(Damaged(s[3]));
        Assert.False(Shown(s[3], Timer + "0") || Shown(s[3], Timer + "1") || Shown(s[3], Timer + "2"));
    }

    [Fact]
    public void ATimerOpenedAfterALaterOneClosedTakesAFreeSlot()
    {
        // Counter A's first plate (slot 0), the run of three (slot 1, closed at its end), counter C
        // past the gate (slot 2), then back to counter B's first plate while A still runs.
        var game = new Game().Play(Game.Enter + Emerald + "hold UpArrow 42\nhold RightArrow 175\nhold UpArrow 10\nhold RightArrow 20\nhold UpArrow 20\n"
            + "hold RightArrow 20\nwait 5\nhold RightArrow 20\nwait 5\nhold RightArrow 50\nhold LeftArrow 118\nhold DownArrow 10\nwait 5\nshow\n");
        const string Timer = "UISystem/Timer/TimerWindow/TimerText";
        Assert.Contains("text=\"05:", Game.Line(game.LastShow, Timer + "0"));
        Assert.Contains("text=\"09:", Game.Line(game.LastShow, Timer + "1"));
        Assert.Contains("text=\"07:", Game.Line(game.LastShow, Timer + "2"));
    }

    [Fact]
    public void TheFirstPacketToReachTheTemporaryWallOpensItAndIsTakenBack()
    {
        var game = new Game().Play(Game.Enter + "wait 139\nshow\nwait 1\nshow\nwait 60\nshow\n");
        string[] s = game.Shows;
        Assert.DoesNotContain("color=", Game.Line(s[0], A1 + "TemporaryWall"));
        Assert.Contains(Packets(s[0]), p => p.x == -3 && p.y > 8.5f && p.velocity == "(0,6)");

        Assert.Contains(Semi, Game.Line(s[1], A1 + "TemporaryWall"));
        Assert.DoesNotContain(Packets(s[1]), p => p.x == -3 && p.y > 7.5f);
        Assert.Contains(Game.Lines(s[1], "ParticleSystem/Particle(Clone)"), l => Game.Pos(l) == (-3f, 9f));
        // Later packets pass the open wall.
        Assert.Contains(Semi, Game.Line(s[2], A1 + "TemporaryWall"));
        Assert.Contains(Packets(s[2]), p => p.x == -3 && p.y > 9.5f);
    }

    [Fact]
    public void PacketDevicesSendRepeatBurstAndHitThePlayer()
    {
        // Transmitter (-9,7): right at 3/s, from frame 287 every 31 steps, every third beat skipped.
        // Repeater (-3,7): up and right at twice the speed; a platform at (1,7).
        var game = new Game().Play(Game.Enter + "wait 158\nshow\nwait 87\nshow\n" + Emerald + "hold RightArrow 30\nhold UpArrow 75\nwait 40\nshow\nwait 600\nshow\n");
        string[] s = game.Shows;
        var burst = Game.Lines(s[0], "ParticleSystem/Particle(Clone)").Where(l => l.Contains("color=RGBA(0.133, 0.125, 0.204, 1.000)")).ToArray();
        Assert.Equal(3, burst.Length);
        Assert.All(burst, l => Assert.Equal((0.6f, 7f), Game.Pos(l)));
        Assert.DoesNotContain(Packets(s[0]), p => p.x > 0.4f);

        var sent = Packets(s[1]).Where(p => p.velocity == "(3,0)").Select(p => p.x).OrderBy(x => x).ToArray();
        Assert.Equal(new[] { -8.65f, -7.1f, -4f }, sent);
        Assert.Contains(Packets(s[1]), p => p.y == 7 && p.x > -3 && p.velocity == "(6,0)");

        Assert.True(Damaged(s[2]));
        Assert.True(Shown(s[2], "UISystem/Notification/RetryInformation"));
        // Packets that fly out of the room go back to the pool after 12 s (72 units up).
        float highest = Packets(s[3]).Where(p => p.velocity == "(0,6)").Max(p => p.y);
        Assert.InRange(highest, 70f, 79.2f);
    }

    [Fact]
    public void LasersSwitchByTheirDelaysOrByDetection()
    {
        // Unicycle pad (16,-2): off 61 steps, on 31, from its start at frame 256; beam stops at the platform (9,-2).
        // Induced pad (16,6): its detection zone is x 10..14, y 1..5; a platform (9,5) stands in its beam.
        var game = new Game().Play(Game.Enter + "wait 53\nshow\nwait 1\nshow\nwait 30\nshow\nwait 1\nshow\nwait 60\nshow\nwait 1\nshow\n"
            + Emerald + "hold UpArrow 50\nhold RightArrow 115\nwait 10\nshow\nwait 20\nshow\nhold LeftArrow 20\nwait 10\nshow\n");
        string[] s = game.Shows;
        const string Unicycle = A1 + "UnicycleLaserLaunchPad", Induced = A1 + "InducedLaserLaunchPad";
        foreach (var (show, on) in new[] { (0, false), (1, true), (2, true), (3, false), (4, false), (5, true) })
        {
            Assert.Contains(on ? "sprite=UnicycleLaserLaunchPadActive" : "sprite=UnicycleLaserLaunchPadNormal", Game.Line(s[show], Unicycle));
            Assert.Equal(on, Shown(s[show], Unicycle + "/LaserSurface"));
            if (on) Assert.Equal((9.5f, -2f), Game.Pos(Game.Line(s[show], Unicycle + "/LaserSurface/Effect")));
        }
        Assert.False(Shown(s[5], Induced + "/LaserSurface"));

        // Inside the zone at (11,1.5) the beam turns down toward the player along the platform's face.
        Assert.Contains("sprite=InducedLaserLaunchPadActive", Game.Line(s[6], Induced));
        var (x1, y1) = Game.Pos(Game.Line(s[6], Induced + "/LaserSurface/Effect"));
        var (x2, y2) = Game.Pos(Game.Line(s[7], Induced + "/LaserSurface/Effect"));
        Assert.Equal(9.5f, x1);
        Assert.Equal(9.5f, x2);
        Assert.InRange(y1, 4.5f, 5.5f);
        Assert.InRange(y2, 3.5f, y1 - 0.5f);
        Assert.Contains("sprite=InducedLaserLaunchPadNormal", Game.Line(s[8], Induced));
        Assert.False(Shown(s[8], Induced + "/LaserSurface"));
        Assert.False(Damaged(s[8]));
    }

    [Fact]
    public void IndicatorLightFollowsThePlayerAndTintsFollowTheirCharacters()
    {
        var game = new Game().Play(Game.Enter + "show\nhold RightArrow 25\nshow\nhold RightArrow 10\nshow\nwait 5\nshow\nwait 10\nshow\n");
        string[] s = game.Shows;
        Assert.Contains("tint=RGBA(0.204, 0.800, 1.000, 1.000)", Game.Line(s[0], A1 + "Floor"));
        Assert.Contains("tint=RGBA(0.204, 0.800, 1.000, 1.000)", Game.Line(s[0], A1 + "PacketStop"));
        Assert.Contains("tint=RGBA(0.000, 0.149, 0.933, 1.000)", Game.Line(s[0], A1 + "Spike"));
        Assert.Contains("tint=RGBA(0.000, 0.816, 0.635, 1.000)", Game.Line(s[0], A1 + "EmeraldSpike"));
        Assert.True(Shown(s[0], A1 + "TeleportBox"));

        // In at x -7.7; out from x -6 (frame 296): lit until 0.2 s after.
        foreach (var (show, lit) in new[] { (0, false), (1, true), (2, true), (3, true), (4, false) })
            Assert.Contains(lit ? "sprite=IndicatorLightActive" : "sprite=IndicatorLightUnactive", Game.Line(s[show], A1 + "IndicatorLight"));
    }

    [Fact]
    public void SpikesAndLaserBeamsDamageOnContact()
    {
        var game = new Game().Play(Game.Enter + "hold LeftArrow 30\nshow\nR\nwait 5\nshow\n" + Emerald + "hold RightArrow 120\nhold UpArrow 32\nshow\nwait 100\nshow\n");
        string[] s = game.Shows;
        Assert.True(Damaged(s[0]));
        Assert.Equal((-12f, -8.5f), Game.Pos(Game.Line(s[1], "Player")));
        // Emerald waits under the unicycle beam's line (y -2) until the beam comes on.
        Assert.False(Damaged(s[2]));
        Assert.True(Damaged(s[3]));
    }

    [Fact]
    public void TheInducedBeamTurnedTowardEmeraldDamagesIt()
    {
        // At (11,1.5), clear of the platform, the beam turns about 42 degrees down to Emerald.
        var game = new Game().Play(Game.Enter + Emerald + "hold UpArrow 50\nhold RightArrow 115\nwait 150\nshow\n");
        Assert.True(Damaged(game.LastShow));
    }

    [Fact]
    public void APlateTurningSolidAroundEmeraldPushesItOutTheShortWay()
    {
        // From above, down into the right plate's square (x -16.5..-15.5) by 0.1; then a turn right.
        var game = new Game().Play(Game.Enter + Emerald + "hold UpArrow 90\nhold LeftArrow 17\nhold DownArrow 12\nwait 3\nRightArrow\nwait 5\nshow\n");
        var (x, y) = Game.Pos(Game.Player(game.LastShow));
        Assert.InRange(x, -15.1f, -14.9f);
        Assert.InRange(y, 6f, 6.4f);
    }

    [Fact]
    public void DandelionIsDamagedOnAPlatformAndPinkWhenItsTriggerTouchesOne()
    {
        // Pink lands on the box by the start, goes up and left to the box at (-14,-6), then LeftArrow takes
        // it to the box half in the wall.
        var game = new Game().Play(Game.Enter + "Space\nRightArrow\nRightArrow\nRightArrow\nSpace\nwait 5\nUpArrow+LeftArrow\nwait 5\nshow\nLeftArrow\nwait 5\nshow\nR\nwait 5\n"
            + "Space\nRightArrow\nRightArrow\nRightArrow\nRightArrow\nRightArrow\nSpace\nwait 55\nshow\nwait 10\nshow\n");
        string[] s = game.Shows;
        Assert.Equal((-14f, -6f), Game.Pos(Game.Line(s[0], "Player")));
        Assert.True(Damaged(s[1]));
        // Dandelion starts on the floor and is kept safe for its first 60 frames.
        Assert.Contains("color=RGBA(0.910, 0.855, 0.180, 1.000)", Game.Line(s[2], "Player"));
        Assert.False(Damaged(s[2]));
        Assert.True(Damaged(s[3]));
    }
}
