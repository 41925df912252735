/*
 * Checks the panel's screen text and its line, bet, info and options commands on a fresh Scene per
 * test. Each test reads the single screen line that Scene builds from the panel.
 */
using Assets.Scripts;
using UnityEngine;
using Xunit;

// The scripts share static state (StateController, MathModule), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PanelTests
{
    private readonly Scene _scene = new Scene();

    [Fact]
    public void ScreenStartsWithThePanelsValues()
    {
        Assert.StartsWith("lines 20 | bet 1 | total bet 20 | win 0 | balance 1000 | jackpot 238559 | crystal 1 | auto off | info closed | options closed",
            _scene.ScreenLine());
    }

    [Fact]
    public void LineShowsAndAnimatesTheChosenLineAndWrapsAfterTwenty()
    {
        var sound = StateController.SoundController;
        var lines = StateController.WinAnimController.LinesObjects;
        _scene.Panel.SetBet(2);
        _scene.Panel.LineClick();
        Assert.True(lines[0].activeSelf);
        Assert.Same(sound.Clips[16], sound.Sources[2].clip);
        // The line click wrapped the count from 20 to 1, so the next bet shows bet 5 with total
        // bet 5 × 1 = 5. The bet command also hides the line that was shown.
        Assert.Contains("lines 1 | bet 5 | total bet 5 |", _scene.Command("bet"));
        Assert.False(lines[0].activeSelf);
        _scene.Panel.SetLinesCount(19);
        // From 19 lines the line command gives 20, so the total bet is 5 × 20 = 100.
        Assert.Contains("lines 20 | bet 5 | total bet 100 |", _scene.Command("line"));
    }

    [Fact]
    public void BetStepsThroughTheListAndWrapsToTheFirst()
    {
        // Bet goes from 1 to 2, so the total bet is 2 × 20 = 40.
        Assert.Contains("lines 20 | bet 2 | total bet 40 |", _scene.Command("bet"));
        _scene.Panel.SetBet(1000);
        // After bet 1000, the bet command wraps back to 1.
        Assert.Contains("lines 20 | bet 1 | total bet 20 |", _scene.Command("bet"));
    }

    [Fact]
    public void InfoAndOptionsOpenAndClose()
    {
        Assert.Contains("info open | options closed", _scene.Command("info"));
        Assert.Contains("info closed | options closed", _scene.Command("info"));
        Assert.Contains("info closed | options open", _scene.Command("options"));
        Assert.Contains("info closed | options closed", _scene.Command("options"));
    }

    [Fact]
    public void LineBetAndInfoAreRefusedWhileAWinIsPending()
    {
        _scene.Panel.SetWin(10);
        _scene.Command("line");
        _scene.Command("bet");
        // With a win of 10 pending, the line, bet and info commands all leave the panel unchanged.
        Assert.Contains("lines 20 | bet 1 | total bet 20 | win 10 | balance 1000 | jackpot 238559 | crystal 1 | auto off | info closed", _scene.Command("info"));
    }
}
