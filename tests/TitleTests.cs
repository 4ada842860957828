/*
 * Drives the game through scripted key, wait and show steps and checks the title flow: intro,
 * notice, menu, slot list, slot options, the write-off prompt, settings and the scrolling
 * background. Each test builds a Game, feeds Play a newline-separated script and inspects the
 * snapshot text captured at each "show", or the last one, by node path. A second Play on the same
 * game starts again from the menu and checks what was saved to disk.
 */
using System.IO;
using Xunit;

public class TitleTests
{
    /// <summary>
    /// Node paths in the snapshot text. The test methods append an index, such as Button + "0", to
    /// pick one element of a list.
    /// </summary>
    const string Check = "UISystem/InitialCheck/InitialCheckWindow";
    const string Menu = "UISystem/InitialSelect/InitialSelectWindow";
    const string Button = Menu + "/InitialSelectWindowButton";
    const string Slots = "UISystem/FileSelect/FileSelectWindow";
    const string Icon = Slots + "/IconList/FileIcon";
    const string Options = "UISystem/FileOptionSelect/FileOptionSelectWindow/ButtonList/FileOptionSelectWindowButton";
    const string Confirm = "UISystem/WriteOffCheck/WriteOffCheckWindow";
    const string Setting = "UISystem/Setting/SettingWindow/SettingWindowButton";
    const string Blue = "color=RGBA(0.000, 0.635, 0.910, 1.000)";

    /// <summary>
    /// An option counts as selected when its SelectEffect child is present. The tests treat a null
    /// from Game.Line as the node being absent.
    /// </summary>
    static bool Lit(string show, string option) { return Game.Line(show, option + "/SelectEffect") != null; }

    [Fact]
    public void IntroLoadsTheInitialSceneAfterThreeSecondsWithTheNotice()
    {
        // Frame numbering: after 179 waited frames the intro is still showing. One more frame
        // gives InitialScene at frame 180, so the switch falls on exactly that frame.
        var game = new Game().Play("wait 179\nshow\nwait 1\nshow\n");
        Assert.StartsWith("Intro frame 179", game.Shows[0]);
        Assert.StartsWith("InitialScene frame 180", game.Shows[1]);
        Assert.NotNull(Game.Line(game.Shows[1], Check));
    }

    [Fact]
    public void SpaceHidesTheNoticeAndOpensTheMenuOnItsFirstButton()
    {
        // After 181 frames only the notice is up. The menu is not yet present until Space is
        // pressed.
        var game = new Game().Play("wait 181\nshow\nSpace\nshow\n");
        Assert.Null(Game.Line(game.Shows[0], Menu));
        Assert.Null(Game.Line(game.Shows[1], Check));
        Assert.True(Lit(game.Shows[1], Button + "0"));
        Assert.False(Lit(game.Shows[1], Button + "1"));
    }

    [Fact]
    public void ArrowsFollowTheMenuLinksAndStayWithoutANeighbour()
    {
        // Up from button 0 has no neighbour, so the selection stays on 0. One Down moves it to 1.
        // Four more Downs would pass 5 but stop at 4, the last button.
        var game = new Game().Play(Game.ToMenu + "UpArrow\nshow\nDownArrow\nshow\nDownArrow\nDownArrow\nDownArrow\nDownArrow\nshow\n");
        Assert.True(Lit(game.Shows[0], Button + "0"));
        Assert.True(Lit(game.Shows[1], Button + "1"));
        Assert.False(Lit(game.Shows[1], Button + "0"));
        Assert.True(Lit(game.Shows[2], Button + "4"));
    }

    [Fact]
    public void SlotListReplacesTheMenuAndEscapeBringsItBack()
    {
        var game = new Game().Play(Game.ToMenu + "Space\nshow\nEscape\nshow\n");
        Assert.Null(Game.Line(game.Shows[0], Menu));
        Assert.True(Lit(game.Shows[0], Icon + "0"));
        Assert.NotNull(Game.Line(game.Shows[1], Menu));
        Assert.Null(Game.Line(game.Shows[1], Slots));
        Assert.True(Lit(game.Shows[1], Button + "0"));
    }

    [Fact]
    public void SettingOpensOverTheMenuAndWindowlessOptionsKeepTheSelection()
    {
        // Button 1 opens settings without closing the menu. Button 2 has no window, so it only
        // logs the message and leaves button 2 selected.
        var game = new Game().Play(Game.ToMenu + "DownArrow\nSpace\nshow\nEscape\nDownArrow\nSpace\nshow\n");
        Assert.NotNull(Game.Line(game.Shows[0], Menu));
        Assert.True(Lit(game.Shows[0], Setting + "0"));
        Assert.Contains("Add UI of this type first", game.Output);
        Assert.True(Lit(game.Shows[1], Button + "2"));
    }

    [Fact]
    public void FirstStartCreatesTheSlotsFileAndTheListNamesEightSlots()
    {
        // The slots file is created on the first opening of the slot list, not at start-up.
        var game = new Game().Play(Game.ToMenu + "Space\nshow\n");
        Assert.True(File.Exists(Path.Combine(game.DataPath, "Files", "PlayInformation", "FilesInformation")));
        for (int i = 0; i < 8; i++)
            Assert.Contains($"text=\"서류철{i + 1}\"", Game.Line(game.LastShow, Icon + i + "/Text"));
    }

    [Fact]
    public void NewSlotIsWrittenUsedAndSwitchesToTheServerMapWithTheLoadingBar()
    {
        // Blue on a slot's text and a partial PlayFomula fill mark a used slot. A fresh Play on
        // the same game shows both again, so the state came from disk.
        var game = new Game().Play(Game.ToMenu + "Space\nSpace\nSpace\nDownArrow\nSpace\nshow\nwait 1\nshow\nwait 30\nshow\n");
        Assert.Contains(Blue, Game.Line(game.Shows[0], Icon + "0/Text"));
        Assert.Contains("fill=0.33", Game.Line(game.Shows[0], Icon + "0/PlayFomula"));
        // The appended space makes "fill=0.9 " match only an exact 0.9 at the end of the line, not
        // a longer value such as 0.95.
        Assert.Contains("fill=0.9 ", Game.Line(game.Shows[0], "SceneSystem/LoadingUI/LoadingImage") + " ");
        Assert.Contains("fill=0.667", Game.Line(game.Shows[1], "SceneSystem/LoadingUI/LoadingImage"));
        Assert.StartsWith("SelectServer", game.Shows[2]);
        Assert.Null(Game.Line(game.Shows[2], "SceneSystem/LoadingUI"));
        Assert.Contains("plays=InitialOrSelectServer", Game.Line(game.Shows[2], "AudioSystem/Music/Source0"));

        game.Play(Game.ToMenu + "Space\nshow\n");
        Assert.Contains(Blue, Game.Line(game.LastShow, Icon + "0/Text"));
        Assert.Contains("fill=0.33", Game.Line(game.LastShow, Icon + "0/PlayFomula"));
        Assert.DoesNotContain("color=", Game.Line(game.LastShow, Icon + "1/Text"));
    }

    [Fact]
    public void UsedSlotContinuesWithWriteOn()
    {
        var game = new Game().Play(Game.NewSlot);
        game.Play(Game.ToMenu + "Space\nSpace\nshow\nSpace\nwait 30\nshow\n");
        // A used slot hides option 0 and selects option 1 first. Choosing it continues straight to
        // the server map.
        Assert.Null(Game.Line(game.Shows[0], Options + "0"));
        Assert.True(Lit(game.Shows[0], Options + "1"));
        Assert.StartsWith("SelectServer", game.Shows[1]);
    }

    [Fact]
    public void WriteOffAsksFirstThenClearsTheSlot()
    {
        var game = new Game().Play(Game.NewSlot);
        // Answering the prompt with its first button, the default, keeps the slot. RightArrow to
        // the second button clears it, leaving no colour and a full PlayFomula fill.
        game.Play(Game.ToMenu + "Space\nSpace\nDownArrow\nSpace\nshow\nSpace\nshow\nSpace\nRightArrow\nSpace\nshow\n");
        Assert.True(Lit(game.Shows[0], Confirm + "/WriteOffCheckWindowButton0"));
        Assert.Null(Game.Line(game.Shows[1], Confirm));
        Assert.Contains(Blue, Game.Line(game.Shows[1], Icon + "0/Text"));
        Assert.Null(Game.Line(game.Shows[2], Confirm));
        Assert.DoesNotContain("color=", Game.Line(game.Shows[2], Icon + "0/Text"));
        Assert.Contains("fill=1", Game.Line(game.Shows[2], Icon + "0/PlayFomula"));

        game.Play(Game.ToMenu + "Space\nshow\n");
        Assert.DoesNotContain("color=", Game.Line(game.LastShow, Icon + "0/Text"));
    }

    [Fact]
    public void WriteOffClearsTheSlotsProgressFiles()
    {
        var game = new Game().Play(Game.Recorded);
        // After the write-off the slot is started again. The server icons show their untouched
        // colours, so the earlier progress files are gone.
        game.Play(Game.ToMenu + "Space\nSpace\nDownArrow\nSpace\nRightArrow\nSpace\nSpace\nSpace\nDownArrow\nSpace\nwait 30\nshow\n");
        Assert.StartsWith("SelectServer", game.LastShow);
        Assert.Contains("color=RGBA(0.706, 0.706, 0.706, 1.000)", Game.Line(game.LastShow, "UISystem/ServerSelect/IconList/ServerIcon0/Piece0"));
        Assert.Contains("0.580)", Game.Line(game.LastShow, "UISystem/ServerSelect/IconList/ServerIcon1"));
    }

    [Fact]
    public void SettingsChangeWithinTheirRangesAndAreSavedOnClose()
    {
        // Three Lefts on item 0 lower the music to 0.7. Eleven Lefts on item 1 check that the
        // value stops at 0. Items 2 to 4 are then each toggled once with Space, and the final
        // Escape closes the window.
        const string script = Game.ToMenu + "DownArrow\nSpace\nSpace\nLeftArrow\nLeftArrow\nLeftArrow\nshow\nEscape\n"
            + "DownArrow\nSpace\nLeftArrow\nLeftArrow\nLeftArrow\nLeftArrow\nLeftArrow\nLeftArrow\nLeftArrow\nLeftArrow\nLeftArrow\nLeftArrow\nLeftArrow\nshow\nEscape\n"
            + "DownArrow\nSpace\nSpace\nEscape\nDownArrow\nSpace\nSpace\nEscape\nDownArrow\nSpace\nSpace\nEscape\nshow\nEscape\nshow\n";
        var game = new Game().Play(script);
        Assert.Contains("pos=(602,0)", Game.Line(game.Shows[0], Setting + "0/Property/Marker"));
        Assert.Contains("volume=0.7", Game.Line(game.Shows[0], "AudioSystem/Music/Source0"));
        Assert.Contains("pos=(0,-100)", Game.Line(game.Shows[1], Setting + "1/Property/Marker"));
        // The appended space makes the match exact, so a value such as 0.1 would not pass as 0.
        Assert.Contains("volume=0 ", Game.Line(game.Shows[1], "AudioSystem/SFX_Other/Source2") + " ");
        // The first snapshot line holds the screen mode, and toggling item 2 switches it to
        // windowed.
        Assert.Contains("windowed", game.Shows[2].Split('\n')[0]);
        Assert.NotNull(Game.Line(game.Shows[2], Setting + "2/Property/CheckEffect"));
        Assert.Null(Game.Line(game.Shows[2], Setting + "3/Property/CheckEffect"));
        Assert.NotNull(Game.Line(game.Shows[2], Setting + "4/Property/CheckEffect"));
        Assert.Null(Game.Line(game.Shows[3], "UISystem/Setting/SettingWindow"));

        // Reopening settings in a new run shows the same volumes, marker and checks, so closing
        // the window saved them.
        game.Play(Game.ToMenu + "DownArrow\nSpace\nshow\n");
        Assert.Contains("volume=0.7", Game.Line(game.LastShow, "AudioSystem/Music/Source0"));
        Assert.Contains("pos=(602,0)", Game.Line(game.LastShow, Setting + "0/Property/Marker"));
        Assert.Contains("volume=0 ", Game.Line(game.LastShow, "AudioSystem/SFX_Player/Source0") + " ");
        Assert.NotNull(Game.Line(game.LastShow, Setting + "2/Property/CheckEffect"));
        Assert.Null(Game.Line(game.LastShow, Setting + "3/Property/CheckEffect"));
    }

    [Fact]
    public void TitleBackgroundScrollsLeftAndLeapfrogs()
    {
        // At frame 181 the two sceneries sit 19.2 apart, at -0.1 and 19.1. After 192 more frames
        // they have exactly traded places, so the one that left on the left has jumped back behind
        // the other.
        var game = new Game().Play("wait 181\nshow\nwait 192\nshow\n");
        Assert.Contains("pos=(-0.1,0)", Game.Line(game.Shows[0], "InitialSceneCamera/Scenery0"));
        Assert.Contains("pos=(19.1,0)", Game.Line(game.Shows[0], "InitialSceneCamera/Scenery1"));
        Assert.Contains("pos=(19.1,0)", Game.Line(game.Shows[1], "InitialSceneCamera/Scenery0"));
        Assert.Contains("pos=(-0.1,0)", Game.Line(game.Shows[1], "InitialSceneCamera/Scenery1"));
    }
}
