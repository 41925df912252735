/*
 * Plays a bonus end to end through a fresh Scene per test. OpenBonus spins from a large balance
 * until a spin lands the bonus. The tests then pick walls and vases by command or by calling Bonus
 * directly, step the engine, and check the screen line, the panel's win and balance, and
 * MainBlock's movement against the multipliers and prizes MathModule drew. The last test checks
 * BonusMath's three lists against the scene's button counts.
 */
using System.Linq;
using Assets.Scripts;
using MathInitilize;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BonusTests
{
    private readonly Scene _scene = new Scene();

    /// <summary>Spins (taking each win) until a spin starts the bonus, which then opens round 0.</summary>
    private void OpenBonus()
    {
        _scene.Panel.SetBalance(100000);
        // A spin lands the bonus with three or more 9s among 15 cells, each a 9 at odds of one in
        // ten, which is about 18% a spin.
        for (var tries = 0; tries < 500 && StateController.CurrentState != StateController.EnumStateType.Bonus; tries++)
            _scene.Command("spin");
        Assert.Contains("| BONUS round 0: multiplier , bonus win 0, to pick: 0 1 2 3 4", _scene.ScreenLine());
        Assert.False(_scene.Bonus.Wall.activeSelf);
        Assert.NotEqual(800, _scene.Bonus.SkyList[1].transform.position.x);
    }

    [Fact]
    public void ABonusPaysTheTwoVasesTimesTheWallsMultiplierIntoThePanelsWin()
    {
        OpenBonus();
        var spinWin = _scene.Panel.WinNum;
        var screen = _scene.Command("wall 2");
        var multiplier = MathModule.SpinModel.WinModel.FirstStepBonus[2];
        var prizes = MathModule.SpinModel.WinModel.SecondStepBonus.ToList();
        Assert.Contains($"BONUS round 1: multiplier x{multiplier}, bonus win 0, to pick: 0 1 2 3 4", screen);
        Assert.Contains($"bonus win {prizes[0] * multiplier}, to pick: 1 2 3 4", _scene.Command("vase 0"));

        // For example, a multiplier of 3 with prizes of 100 and 250 gives 1050.
        var bonusWin = (prizes[0] + prizes[3]) * multiplier;
        var mainBlock = StateController.WinAnimController.MainBlock;
        // Called directly rather than through Command so the steps can be split: MainBlock is
        // checked at y 100 after 150 steps and back at 500 after 400.
        _scene.Bonus.OpenWallSecond(3);
        Engine.Step(150);
        Assert.Equal(100, mainBlock.transform.position.y);
        Assert.Equal(bonusWin.ToString(), mainBlock.transform.GetChild(0).GetComponent<Text>().text);
        Engine.Step(250);
        Assert.Equal(500, mainBlock.transform.position.y);
        Assert.Same(_scene.Panel.transform, mainBlock.transform.parent);
        Assert.Equal(StateController.EnumStateType.ReadyToSpin, StateController.CurrentState);
        Assert.DoesNotContain("BONUS", _scene.ScreenLine());
        Assert.Contains($"win {spinWin + bonusWin} |", _scene.ScreenLine());
        var balance = _scene.Panel.BalanceNum;
        // The assertion expects this spin only to move the pending win into the balance, with no
        // bet charged.
        Assert.Contains($"win 0 | balance {balance + spinWin + bonusWin} |", _scene.Command("spin"));
    }

    [Fact]
    public void APickDuringTheCountUpIsRefused()
    {
        OpenBonus();
        _scene.Command("wall 0");
        var prizes = MathModule.SpinModel.WinModel.SecondStepBonus.ToList();
        // Both picks come before any step, and the asserted bonus win holds only vase 0's prize.
        _scene.Bonus.OpenWallSecond(0);
        _scene.Bonus.OpenWallSecond(1);
        Engine.Step(Scene.StepsPerCommand);
        Assert.Equal(prizes[0] * MathModule.SpinModel.WinModel.FirstStepBonus[0], _scene.Bonus.WinNum);
        Assert.Contains("to pick: 1 2 3 4", _scene.ScreenLine());
    }

    [Fact]
    public void BonusMathFillsEachStepsListForItsButtons()
    {
        // The total bet is 10 × 5 = 50, so the vase prizes run from 50 to 250 in steps of 50.
        MathModule.Spin(10, 5);
        var model = MathModule.SpinModel.WinModel;
        for (model.BonusStep = 0; model.BonusStep < 3; model.BonusStep++)
            MathModule.BonusMath();
        Assert.Equal(_scene.Bonus.FirstRoundButtons.Count, model.FirstStepBonus.Count(m => m > 0));
        Assert.Equal(_scene.Bonus.SecondRoundButtons.Count, model.SecondStepBonus.Count(p => p > 0 && p % 50 == 0));
        Assert.Equal(_scene.Bonus.FinalGO.Count, model.ThirdStepBonus.Count(m => m > 0));
    }
}
