/*
 * Holds the values shown on the main game panel, each with a setter that keeps its number field
 * and its text in step, and handles the panel's button clicks. Awake registers the instance as
 * StateController.ButtonController, where other code reaches it. Most clicks act only while
 * StateController is in ReadyToSpin with PlayerAction set. Whether WinNum is zero then decides
 * between betting actions and win actions such as doubling or taking the win. FixedUpdate makes
 * the Double button blink while a win can be doubled.
 */
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour
{
    #region Properties
    public InfoScreen Infoscreen;
    public Text LinesCountText;
    public Text TotalBetText;
    public Text WinText;
    public Text BetText;
    public Text JackPotText;
    public Text CrystalCoofText;
    public Text BalanceText;
    public GameObject OptionGO;
    public int LinesCountNum;
    public int TotalBetNum;
    /// <summary>
    /// Pending win; while it is non-zero, line, bet and info clicks are refused, Spin takes the
    /// win, and Double is allowed.
    /// </summary>
    public int WinNum;
    public int BetNum;
    public int JackPotNum;
    public int CrystalCoofNum;
    public int BalanceNum;
    public Image AutoBtn;
    public Image Double;
    /// <summary>
    /// Blink state: _delay counts fixed ticks between toggles, and _miganie true means the button
    /// is at full alpha and will be dimmed next.
    /// </summary>
    bool _miganie;
    int _delay;
    public List<Sprite> AutoSprites;

    /// <summary>
    /// Bet steps that BetClick cycles through in ascending order.
    /// </summary>
    List<int> _betList;

    #endregion

    #region privat fields

    /// <summary>
    /// Sets the starting values. Unity applies serialized inspector values after construction, so
    /// public fields keep these only where nothing was serialized; _betList is private and is not
    /// serialized.
    /// </summary>
    public ButtonController()
    {
        LinesCountNum = 20;
        TotalBetNum = 20;
        BetNum = 1;
        JackPotNum = 238559;
        CrystalCoofNum = 1;
        BalanceNum = 1000;
        _betList = new List<int> { 1, 2 ,5 , 10, 20,50, 100, 200, 500,1000};

    }

    #endregion

    #region Unity methods
    private void Awake()
    {
        StateController.ButtonController = this;
    }

    private void FixedUpdate()
    {
        // Blinks only when the player may act, a win is pending and doubling has not started.
        if (StateController.CurrentState == StateController.EnumStateType.ReadyToSpin && StateController.ReadyToSpinState.PlayerAction&& WinNum!=0&& !StateController.ReadyToSpinState.IsDouble)
        {
            // Toggles every 12 ticks: _delay climbs from 0 to 11 over 11 ticks, and the next tick
            // toggles and resets it.
            if (_delay > 10)
            {
                _delay = 0;
                if (_miganie)
                {
                    var tmp = Double.color;
                    Double.color = new Color(tmp.r, tmp.g, tmp.b, 0.5f);

                }
                else
                {
                    var tmp = Double.color;
                    Double.color = new Color(tmp.r, tmp.g, tmp.b, 1);
                }
                _miganie = !_miganie;
            }
            else
            {
                _delay++;
            }
        }
        else
        {
            // Outside the blink, a dimmed button is restored to full alpha once, and setting
            // _miganie keeps this branch idle afterwards.
            if (!_miganie)
            {
                var tmp = Double.color;
                Double.color = new Color(tmp.r, tmp.g, tmp.b, 1);
                _miganie = !_miganie;
            }
        }
    }
    #endregion

    #region Set UI methods
    public void SetLinesCount(int newLineCount)
    {
        LinesCountNum = newLineCount;
        LinesCountText.text = LinesCountNum.ToString();
    }
    public void SetTotalBet(int newTotalBet)
    {
        TotalBetNum = newTotalBet;
        TotalBetText.text = TotalBetNum.ToString();
    }
    public void SetWin(int newWin)
    {
        WinNum = newWin;
        WinText.text = WinNum.ToString();
    }
    public void SetBet(int newBet)
    {
        BetNum = newBet;
        BetText.text = BetNum.ToString();
    }
    public void SetJackPot(int newJackPot)
    {
        JackPotNum = newJackPot;
        JackPotText.text = JackPotNum.ToString();
    }
    public void SetCrystalCoof(int newCrystalCoof)
    {
        CrystalCoofNum = newCrystalCoof;
        CrystalCoofText.text = CrystalCoofNum.ToString();
    }
    public void SetBalance(int newBalance)
    {
        BalanceNum = newBalance;
        BalanceText.text = BalanceNum.ToString();
    }

    #endregion

    #region Click Buttons

    public void InfoClick()
    {
        // An open info screen is closed even when the checks below would refuse the click.
        if(Infoscreen.InfoShowing)
        {
            Infoscreen.InfoMain();
            return;
        }
        if (StateController.CurrentState != StateController.EnumStateType.ReadyToSpin || !StateController.ReadyToSpinState.PlayerAction || WinNum != 0)
            return;

        Infoscreen.InfoMain();
        StateController.SoundController.PlayAudio(16, 2);

        print("Click Info");

    }

    public void DoubleClick()
    {
        if (StateController.CurrentState != StateController.EnumStateType.ReadyToSpin || !StateController.ReadyToSpinState.PlayerAction || WinNum==0 || StateController.ReadyToSpinState.IsDouble)
            return;

        StateController.SoundController.PlayAudio(16, 2);
        StateController.ReadyToSpinState.Double();

        print("Click Double");
    }

    public void LineClick()
    {
        if (StateController.CurrentState != StateController.EnumStateType.ReadyToSpin || !StateController.ReadyToSpinState.PlayerAction|| WinNum != 0)
            return;
        print("Click Line");
        StateController.SoundController.PlayAudio(16, 2);
        // Line count cycles from 1 to 20 and wraps from 20 back to 1; the line object at index
        // LinesCountNum - 1 is shown and animated.
        if (LinesCountNum == 20)
        {
            SetLinesCount(1);
        }

        else
        {
            SetLinesCount(LinesCountNum+1);
        }
        StateController.WinAnimController.LinesObjects[LinesCountNum-1].SetActive(true);
        StateController.SpriteAnimationController.StartAnimation(StateController.WinAnimController.LinesObjects[LinesCountNum - 1], StateController.WinAnimController.Lines[LinesCountNum-1], 2,false,false,2);
        // Total bet is lines times bet per line; for example, 20 lines at bet 5 gives 100.
        SetTotalBet(LinesCountNum * BetNum);
    }

    public void BetClick()
    {
        if (StateController.CurrentState != StateController.EnumStateType.ReadyToSpin || !StateController.ReadyToSpinState.PlayerAction || WinNum != 0)
            return;
        print("Click Bet");
        StateController.SoundController.PlayAudio(16, 2);
        // IndexOf returns -1 for a bet missing from the list, and the increment turns that into
        // index 0; the last bet, 1000, also wraps to 1.
        int id = _betList.IndexOf(BetNum);
        if (id + 1 == _betList.Count)
        {
            id = 0;
        }
        else id++;
        SetBet(_betList[id]);
        SetTotalBet(LinesCountNum * BetNum);
    }

    public void SpinClick()
    {
        // Unlike in InfoClick, closing the info screen does not end the click, so the spin or
        // take-win below still runs if the state allows it.
        if(Infoscreen.InfoShowing)
        {
            Infoscreen.InfoMain();
        }
        if (StateController.CurrentState != StateController.EnumStateType.ReadyToSpin || !StateController.ReadyToSpinState.PlayerAction)
            return;
        // A pending win is collected instead of spinning, and click sounds are skipped during auto
        // play.
        if (WinNum != 0)
        {
            if (!StateController.ReadyToSpinState.IsAutoGame)        StateController.SoundController.PlayAudio(18,0);
            StateController.ReadyToSpinState.TakeWin();
            
        }
        else
        {
            if (!StateController.ReadyToSpinState.IsAutoGame)        StateController.SoundController.PlayAudio(16, 2);
            StateController.ReadyToSpinState.StartSpin();
        }
        print("Click Spin");
    }

    public void AutoClick()
    {
        // The sprite is chosen from the state before it toggles: turning auto play on shows
        // AutoSprites[1], and turning it off shows AutoSprites[0]. This method has no state check.
        AutoBtn.sprite = StateController.ReadyToSpinState.IsAutoGame? AutoSprites[0]:AutoSprites[1];
        StateController.ReadyToSpinState.ChangeAutoGame();
        
        print("Click Auto");
    }

    public void OptionsClick()
    {
        StateController.SoundController.PlayAudio(16, 2);
        OptionGO.SetActive(!OptionGO.activeSelf);
        print("Click  Options");
    }

    #endregion

    void Start()
    {

    }

    void Update()
    {

    }
}
