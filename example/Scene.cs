// The host's part of the game, which Unity and its inspector would hold: the scene's objects with
// their components and wiring, blank placeholder sprites and clips, typed commands turned into
// clicks, and one screen line of what is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using MathInitilize;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>Game time a command is given to settle: 8 s of fixed steps.</summary>
    public const int StepsPerCommand = 400;
    public readonly ButtonController Panel;
    public readonly Bonus Bonus;

    public Scene()
    {
        // Engine's object list and StateController are static, so a second Scene in the same
        // process, as each test makes, would keep stepping the old scene's objects without this.
        // The shown controllers register themselves again in Awake as they are added below.
        Engine.Clear();
        // The state is static as well and an earlier scene may have left it at Spin or Bonus.
        // ReadyToSpinState's autoplay only acts in ReadyToSpin.
        StateController.CurrentState = StateController.EnumStateType.ReadyToSpin;

        var controllers = new GameObject("Controllers");
        var sound = controllers.AddComponent<SoundController>();
        // SoundController.PlayAudio indexes these lists directly, so clip indices must stay within
        // 0 to 42 and source indices within 0 to 2, or the call throws.
        sound.Clips = Enumerable.Range(0, 43).Select(i => new AudioClip { name = "clip" + i }).ToList();
        sound.Sources = Enumerable.Range(0, 3).Select(i => controllers.AddComponent<AudioSource>()).ToList();
        controllers.AddComponent<ReadyToSpinState>();
        controllers.AddComponent<SpriteAnimationController>();
        controllers.AddComponent<WaitController>();
        controllers.AddComponent<MoveController>();
        var winAnim = controllers.AddComponent<WinAnimController>();

        var panel = NewObject("Panel", null);
        Panel = panel.AddComponent<ButtonController>();
        Panel.LinesCountText = NewText("Lines", panel);
        Panel.TotalBetText = NewText("TotalBet", panel);
        Panel.WinText = NewText("Win", panel);
        Panel.BetText = NewText("Bet", panel);
        Panel.JackPotText = NewText("JackPot", panel);
        Panel.CrystalCoofText = NewText("CrystalCoof", panel);
        Panel.BalanceText = NewText("Balance", panel);
        Panel.AutoBtn = NewImage("Auto", panel);
        Panel.AutoSprites = Sprites("auto", 2);
        Panel.Double = NewImage("Double", panel);
        // Options and Info start hidden. ScreenLine reads options from OptionGO.activeSelf, and
        // InfoScreen.InfoMain shows its object exactly when it flips InfoShowing to true, so the
        // hidden start matches InfoShowing's false.
        Panel.OptionGO = NewObject("Options", panel, false);
        Panel.Infoscreen = NewObject("Info", panel, false).AddComponent<InfoScreen>();
        // Each setter gets the panel's own current value. The stub's texts start as empty strings,
        // and ScreenLine prints whatever they hold.
        Panel.SetLinesCount(Panel.LinesCountNum);
        Panel.SetTotalBet(Panel.TotalBetNum);
        Panel.SetWin(Panel.WinNum);
        Panel.SetBet(Panel.BetNum);
        Panel.SetJackPot(Panel.JackPotNum);
        Panel.SetCrystalCoof(Panel.CrystalCoofNum);
        Panel.SetBalance(Panel.BalanceNum);
        // Twenty hidden images, one for each payline in MathModule. Each gets four sprites named
        // after its line: Line1 gets Line100 to Line103.
        winAnim.LinesObjects = Enumerable.Range(1, 20).Select(i => NewImage("Line" + i, panel, false).gameObject).ToList();
        winAnim.Lines = winAnim.LinesObjects.Select(line => Sprites(line.name, 4)).ToList();
        winAnim.MainBlock = NewObject("MainWinBlock", panel);
        // The bonus test checks MainBlock at y 100 during the count-up and back at this y 500 once
        // the bonus ends.
        winAnim.MainBlock.transform.position = new Vector3(400, 500);
        // This has to be MainBlock's first child, because the test reads the bonus total from
        // GetChild(0).
        NewText("MainWinText", winAnim.MainBlock);

        // The bonus screen starts hidden. ReadyToSpinState shows it when a spin starts the bonus,
        // and ScreenLine adds its part only while it is active.
        var screen = NewObject("BonusScreen", null, false);
        screen.AddComponent<Canvas>();
        Bonus = winAnim.Bonus = screen.AddComponent<Bonus>();
        Bonus.Rounds = Enumerable.Range(0, 3).Select(i => NewObject("Round" + i, screen, false)).ToList();
        Bonus.Wall = NewImage("Wall", screen, false).gameObject;
        Bonus.WallSpriteAnim = Sprites("wall", 19);
        Bonus.NextLevel = NewImage("NextLevel", screen, false).gameObject;
        Bonus.NextSprites = Sprites("next", 4);
        Bonus.ExplosionGO = NewObject("Explosion", screen, false);
        Bonus.ExplosionGO.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
        Bonus.EndRoundGO = NewObject("EndRound", screen, false);
        Bonus.EndRoundGO.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        var sky = NewObject("Sky", screen);
        Bonus.SkyList = new List<GameObject> { NewImage("Sky0", sky).gameObject, NewImage("Sky1", sky).gameObject };
        // Sky1 starts at x 800. After the bonus opens, OpenBonus in the tests checks that it is no
        // longer at 800.
        Bonus.SkyList[1].transform.position = new Vector3(800, 0);
        Bonus.PiramideLight = Sprites("light", 60);
        Bonus.FirstRoundButtonSprites = Sprites("wallButton", 5);
        // Five walls under round 0. Each has hidden Glow, Light and Multiplier children, which
        // Transform.GetChild numbers 0, 1 and 2 in this order.
        Bonus.FirstRoundButtons = Enumerable.Range(0, 5).Select(i =>
        {
            var button = NewImage("WallButton" + i, Bonus.Rounds[0]).gameObject;
            NewImage("Glow", button, false);
            NewImage("Light", button, false);
            NewText("Multiplier", button, false);
            return button;
        }).ToList();
        Bonus.SecondRoundCoofText = NewText("SecondRoundCoof", screen);
        Bonus.SecondRoundWinText = NewText("SecondRoundWin", screen);
        Bonus.SecondRoundSprites = Sprites("vase", 5);
        Bonus.SecondRoundButtons = Enumerable.Range(0, 5).Select(i => NewImage("Vase" + i, Bonus.Rounds[1]).gameObject).ToList();
        Bonus.DustrTransformSecondRound = NewImage("Dust", Bonus.Rounds[1], false).gameObject;
        Bonus.DustTransformSecondRoundSprites = Sprites("dust", 10);
        Bonus.SecondRoundAnim = NewImage("SecondRoundAnim", Bonus.Rounds[1]).gameObject;
        Bonus.SecondRoundAnimSprites = Sprites("round2", 8);
        Bonus.SecondRoundWinAnim = NewImage("SecondRoundWinAnim", Bonus.Rounds[1], false).gameObject;
        Bonus.FinalGO = Enumerable.Range(0, 2).Select(i => NewObject("Final" + i, Bonus.Rounds[2], false)).ToList();
        Bonus.FinalTxt = Bonus.FinalGO.Select(final => NewText("FinalText", final)).ToList();
    }

    /// <summary>Clicks the command's button, lets the game settle and returns the screen line.</summary>
    public string Command(string command)
    {
        // Repeated spaces are dropped. An empty or blank command gives no words, so FirstOrDefault
        // is null and the switch falls to the help text.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // This is the number after the word, or -1 when it is missing or not an integer, and Shown
        // rejects -1. For example, "wall 2" gives 2 and "wall x" gives -1.
        var n = words.Length > 1 && int.TryParse(words[1], out var number) ? number : -1;
        switch (words.FirstOrDefault())
        {
            case "spin": Panel.SpinClick(); break;
            case "bet": Panel.BetClick(); break;
            case "line": Panel.LineClick(); break;
            case "double": Panel.DoubleClick(); break;
            case "auto": Panel.AutoClick(); break;
            case "info": Panel.InfoClick(); break;
            case "options": Panel.OptionsClick(); break;
            // A pick goes through only for a button that exists and is visible along with its
            // round and the bonus screen. A pick such as "wall 7", or a wall while round 0 is
            // hidden, is dropped, yet the steps below still run.
            case "wall": if (Shown(Bonus.FirstRoundButtons, n)) Bonus.OpenWall(n); break;
            case "vase": if (Shown(Bonus.SecondRoundButtons, n)) Bonus.OpenWallSecond(n); break;
            case "final": if (Shown(Bonus.FinalGO, n)) Bonus.FinalClick(n); break;
            // Returns before stepping, so an unknown command leaves game time unchanged.
            default: return "commands: spin, bet, line, double, auto, info, options, wall N, vase N, final N";
        }
        // 400 steps at the stub's 0.02 s each, which is eight times the 50 steps WaitController
        // makes of a 1 s wait.
        Engine.Step(StepsPerCommand);
        return ScreenLine();
    }

    public string ScreenLine()
    {
        var symbols = MathModule.SpinModel.Symbols;
        // Symbols are indexed [reel, row] and run 0 to 9, one character each. The line prints rows
        // 0, 1 and 2 joined by slashes, each row as reels 0 to 4.
        var line = $"lines {Panel.LinesCountText.text} | bet {Panel.BetText.text} | total bet {Panel.TotalBetText.text}"
            + $" | win {Panel.WinText.text} | balance {Panel.BalanceText.text} | jackpot {Panel.JackPotText.text}"
            + $" | crystal {Panel.CrystalCoofText.text} | auto {(StateController.ReadyToSpinState.IsAutoGame ? "on" : "off")}"
            + $" | info {(Panel.Infoscreen.InfoShowing ? "open" : "closed")} | options {(Panel.OptionGO.activeSelf ? "open" : "closed")}"
            + " | symbols " + string.Join("/", Enumerable.Range(0, 3).Select(row => string.Concat(Enumerable.Range(0, 5).Select(reel => symbols[reel, row]))));
        if (!Bonus.gameObject.activeSelf)
            return line;
        // This is -1 when no round is active. Max then falls back to the wall list, whose buttons
        // are hidden along with round 0, so nothing is offered.
        var round = Bonus.Rounds.FindIndex(r => r.activeSelf);
        var buttons = new[] { Bonus.FirstRoundButtons, Bonus.SecondRoundButtons, Bonus.FinalGO }[Math.Max(round, 0)];
        return line + $" | BONUS round {round}: multiplier {Bonus.SecondRoundCoofText.text}, bonus win {Bonus.SecondRoundWinText.text}"
            + (round == 2 ? $", finals {Bonus.FinalTxt[0].text} {Bonus.FinalTxt[1].text}" : string.Empty)
            + ", to pick: " + string.Join(" ", Enumerable.Range(0, buttons.Count).Where(i => Shown(buttons, i)));
    }

    /// <summary>
    /// True only for an index inside the list whose button and all its parents are active.
    /// </summary>
    private static bool Shown(List<GameObject> buttons, int n) => n >= 0 && n < buttons.Count && buttons[n].activeInHierarchy;

    private static GameObject NewObject(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    private static Image NewImage(string name, GameObject parent, bool active = true) => NewObject(name, parent, active).AddComponent<Image>();
    private static Text NewText(string name, GameObject parent, bool active = true) => NewObject(name, parent, active).AddComponent<Text>();
    private static List<Sprite> Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i.ToString("D2") }).ToList();
}
