/*
 * Checks the slot game against its main rules, using a fresh Scene per test and the static
 * MathModule and StateController. Spin, refusal, collection, double and autoplay tests drive the
 * Scene through commands, clicks and Engine.Step, then read the screen text. The payout tests skip
 * the Scene and call MathModule.Win on hand-built grids, with the line count second and the bet
 * third.
 */
using Assets.Scripts;
using MathInitilize;
using UnityEngine;
using Xunit;

public class MainGameTests
{
    private readonly Scene _scene = new Scene();

    [Fact]
    public void SpinTakesTheTotalBetAndShowsTheWinOfItsSymbols()
    {
        var scene = _scene;
        var screen = scene.ScreenLine();
        // Spins only pay sometimes, so each try starts a fresh Scene at balance 1000 and spins
        // until a win shows, for at most 200 tries.
        for (var tries = 0; tries < 200 && scene.Panel.WinNum == 0; tries++)
            screen = (scene = new Scene()).Command("spin");
        // Recomputes the last spin's win from its symbols at 20 lines and bet 1; the balance
        // should then be 1000 - 20 = 980.
        var win = MathModule.Win(MathModule.SpinModel.Symbols, 20, 1).Win;
        Assert.NotEqual(0, win);
        Assert.Contains($"win {win} | balance 980 |", screen);
    }

    [Fact]
    public void SpinIsRefusedWhenTheBalanceCantPay()
    {
        var last = MathModule.SpinModel;
        // A total bet of 20 lines × bet 1 = 20 is more than 19, so the spin must not run: the
        // SpinModel stays the same object and the state stays ReadyToSpin.
        _scene.Panel.SetBalance(19);
        Assert.Contains("win 0 | balance 19 |", _scene.Command("spin"));
        Assert.Same(last, MathModule.SpinModel);
        Assert.Equal(StateController.EnumStateType.ReadyToSpin, StateController.CurrentState);
    }

    [Fact]
    public void SpinTakesAPendingWinIntoTheBalance()
    {
        _scene.Panel.SetWin(50);
        // The pending 50 moves into the balance, 1000 + 50 = 1050, and win resets to 0.
        Assert.Contains("win 0 | balance 1050 |", _scene.Command("spin"));
    }

    [Fact]
    public void DoubleBlinksWhileAWinWaitsThenDoublesOrLosesIt()
    {
        _scene.Panel.SetWin(50);
        // After 24 steps with a win waiting, the double button shows at half alpha.
        Engine.Step(24);
        Assert.Equal(0.5f, _scene.Panel.Double.color.a);
        _scene.Panel.DoubleClick();
        Assert.True(StateController.ReadyToSpinState.IsDouble);
        Assert.False(StateController.ReadyToSpinState.PlayerAction);
        _scene.Command("double");
        // Doubling 50 either loses it, giving 0, or doubles it to 100.
        Assert.Contains(_scene.Panel.WinNum, new[] { 0, 100 });
        Assert.False(StateController.ReadyToSpinState.IsDouble);
    }

    [Fact]
    public void AutoplayTakesTheWinAndSpinsUntilTheBalanceCantPay()
    {
        _scene.Panel.SetBalance(0);
        _scene.Panel.SetWin(30);
        _scene.Panel.AutoClick();
        Assert.Same(_scene.Panel.AutoSprites[1], _scene.Panel.AutoBtn.sprite);
        Engine.Step();
        Assert.Contains("win 0 | balance 30 |", _scene.ScreenLine());
        // The second step spins, taking the total bet: 30 - 20 = 10.
        Engine.Step();
        Assert.Equal(10, _scene.Panel.BalanceNum);
        Assert.Equal(StateController.EnumStateType.Spin, StateController.CurrentState);

        _scene.Panel.SetBalance(0);
        // An empty WinModel makes the running spin pay nothing, so with balance 0 autoplay cannot
        // pay for another spin and turns itself off.
        MathModule.SpinModel.WinModel = new WinModel();
        Engine.Step(51);
        Assert.Contains("win 0 | balance 0 | jackpot 238559 | crystal 1 | auto off", _scene.ScreenLine());
        Assert.Same(_scene.Panel.AutoSprites[0], _scene.Panel.AutoBtn.sprite);
    }

    /// <summary>A grid where no line pays: reels 1 to 3 share no symbol.</summary>
    private static int[,] Grid(params (int Reel, int Row, int Symbol)[] set)
    {
        // Base values run 0 to 8, giving reels 0 to 4 the symbols 0-2, 3-5, 6-8, 0-2 and 3-5.
        // Symbol 9 only appears where it is set.
        var grid = new int[5, 3];
        for (var reel = 0; reel < 5; reel++)
            for (var row = 0; row < 3; row++)
                grid[reel, row] = (reel * 3 + row) % 9;
        foreach (var (reel, row, symbol) in set)
            grid[reel, row] = symbol;
        return grid;
    }

    [Fact]
    public void ALinePaysThreeFourAndFiveOfAKindFromTheLeftTimesTheBet()
    {
        Assert.Equal(0, MathModule.Win(Grid(), 20, 2).Win);
        // Middle-row 7s at bet 2 pay 100, 400 and 1000, which is 50, 200 and 500 per unit of bet.
        Assert.Equal(100, MathModule.Win(Grid((0, 1, 7), (1, 1, 7), (2, 1, 7)), 20, 2).Win);
        Assert.Equal(400, MathModule.Win(Grid((0, 1, 7), (1, 1, 7), (2, 1, 7), (3, 1, 7)), 20, 2).Win);
        Assert.Equal(1000, MathModule.Win(Grid((0, 1, 7), (1, 1, 7), (2, 1, 7), (3, 1, 7), (4, 1, 7)), 20, 2).Win);
        // Four 7s starting on reel 1 pay nothing, because reel 0 holds 1 in that row.
        Assert.Equal(0, MathModule.Win(Grid((1, 1, 7), (2, 1, 7), (3, 1, 7), (4, 1, 7)), 20, 2).Win);
    }

    [Fact]
    public void ALineBeyondTheCountPaysNothing()
    {
        var topRow = Grid((0, 0, 4), (1, 0, 4), (2, 0, 4));
        // With one line counted, the top row pays nothing. With two lines it pays 15 at bet 1.
        Assert.Equal(0, MathModule.Win(topRow, 1, 1).Win);
        Assert.Equal(15, MathModule.Win(topRow, 2, 1).Win);
    }

    [Fact]
    public void ThreeBonusSymbolsAnywhereStartTheBonusAndPayOnNoLine()
    {
        // Two bonus symbols do not start the bonus.
        Assert.False(MathModule.Win(Grid((0, 0, 9), (4, 2, 9)), 20, 1).IsBonus);
        var bonus = MathModule.Win(Grid((0, 1, 9), (1, 1, 9), (2, 1, 9)), 20, 1);
        Assert.True(bonus.IsBonus);
        // The three 9s sit on the middle row yet pay 0.
        Assert.Equal(0, bonus.Win);
    }
}
