using System.IO;
using Xunit;

public class TitleTests
{
    const string Check = "UISystem/InitialCheck/InitialCheckWindow";
    const string Menu = "UISystem/InitialSelect/InitialSelectWindow/InitialSelectWindowButton";
    const string Icons = "UISystem/FileSelect/FileSelectWindow/IconList/FileIcon";

    [Fact]
    public void IntroLoadsTheInitialSceneAfterThreeSecondsWithTheNotice()
    {
        var game = new Game().Play("wait 179\nshow\nwait 1\nshow\n");
        Assert.StartsWith("Intro frame 179", game.Shows[0]);
        Assert.StartsWith("InitialScene frame 180", game.Shows[1]);
        Assert.NotNull(Game.Line(game.Shows[1], Check));
    }
}
