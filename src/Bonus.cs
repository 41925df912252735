/*
 * Runs a three-round bonus game on a Unity canvas. Wall animations close and open between rounds.
 * A pick in round one sets a multiplier, picks in round two turn it into a win that counts up on
 * screen, and a final pick multiplies that win again. Round order is kept in _roundID and _step,
 * and clicks are gated by _readyToClick. FixedUpdate drives the timed parts: the growing explosion
 * and end-round images, the scrolling sky and the win counter. Each round's values come from
 * MathModule.SpinModel.WinModel after BonusStep is set and MathModule.BonusMath is called.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using MathInitilize;
using UnityEngine;
using UnityEngine.UI;

public class Bonus : MonoBehaviour
{
    #region Properties
    /// <summary>
    /// Round panels indexed by _roundID; OpenWalls activates Rounds[_roundID], and the closing
    /// sequence uses Rounds[0]'s parent as the temporary parent for the main win block.
    /// </summary>
    public List<GameObject> Rounds;
    
    public GameObject Wall;
    public List<Sprite> NextSprites;
    /// <summary>
    /// Frames 0 to 8 play when the walls close and frames 10 to 18 when they open, so the list
    /// needs at least 19 sprites.
    /// </summary>
    public List<Sprite> WallSpriteAnim;
    public GameObject NextLevel;

    public GameObject ExplosionGO;
    public GameObject EndRoundGO;
    //------------------------------------FIRST ROUND---------------------------------
    public List<GameObject> FirstRoundButtons;
    public List<Sprite> FirstRoundButtonSprites;
    /// <summary>
    /// Sorted by name in Start, so frame order follows sprite names; frame 0 is the start frame of
    /// most light animations, and StartLoopAnim loops frames 15 to 59.
    /// </summary>
    public List<Sprite> PiramideLight;
    public List<GameObject> SkyList;
    /// <summary>
    /// Starting x of SkyList[0]; a sky piece that scrolls to or past it is moved ahead of the other
    /// piece.
    /// </summary>
    private float _skyEndCoordX;
    /// <summary>
    /// Set by the timed callbacks that StartLoopAnim schedules, and cleared by FixedUpdate once the
    /// growing image passes its size limit.
    /// </summary>
    private bool _explosion;
    private bool _endRound;

    

    #endregion

    #region privat fields
    //------------------------------------SECOND ROUND---------------------------------
    public Text SecondRoundCoofText;
    public Text SecondRoundWinText;
    public List<GameObject> SecondRoundButtons;
    public List<Sprite> SecondRoundSprites;
    public GameObject DustrTransformSecondRound;
    public List<Sprite> DustTransformSecondRoundSprites;
    public GameObject SecondRoundAnim;
    public List<Sprite> SecondRoundAnimSprites;
    public GameObject SecondRoundWinAnim;
    /// <summary>
    /// Set by StartLoopAnim; EndFirstStep reads its parent and stops its animation, so
    /// StartLoopAnim must run before round one ends.
    /// </summary>
    private GameObject _goStopAnim;
    /// <summary>
    /// Running bonus win, kept in step with SecondRoundWinText through ChangeBonusWin; EndBonus
    /// adds it to the main win.
    /// </summary>
    public int WinNum = 0;
    //------------------------------------THIRD ROUND---------------------------------
    public List<GameObject> FinalGO;
    public List<Text> FinalTxt;
    /// <summary>
    /// Multiplier picked in round one; OpenWallSecond multiplies each round-two value by it.
    /// </summary>
    private int _coofWin;
    //--------------------------------------------------------------------------------
    #endregion

    #region private fields

    private int _roundID;
    /// <summary>
    /// Counts round-two picks since the last reset; when the win counter finishes, a value of 1
    /// allows another pick and any other value ends the bonus.
    /// </summary>
    private int _step;
    /// <summary>
    /// Gate for the click handlers; each one clears it on entry, so further taps are ignored until
    /// a round start or the win counter sets it again.
    /// </summary>
    private bool _readyToClick;

    private bool _changeSizeNextLevel;
    /// <summary>
    /// Win counter state: while _gettingMoney is set, FixedUpdate moves _getMoneyStep from
    /// _moneyWin into WinNum on each tick.
    /// </summary>
    private bool _gettingMoney;
    private int _getMoneyStep;
    private int _moneyWin;

    List<int> _clickedVases;
    private Vector2 _scale;
    /// <summary>
    /// Original parent of the main win block, saved before the block is moved under the bonus
    /// panels and restored by _changeParent.
    /// </summary>
    private Transform _tmpParent;
    #endregion
    void Start()
	{
		    _skyEndCoordX=SkyList[0].transform.position.x;
	    // Sorting by name makes frame order independent of the order in which the lists were
	    // filled.
	    PiramideLight = PiramideLight.OrderBy(x => x.name).ToList();
	    DustTransformSecondRoundSprites = DustTransformSecondRoundSprites.OrderBy(x => x.name).ToList();
	    SecondRoundAnimSprites = SecondRoundAnimSprites.OrderBy(x => x.name).ToList();
	    _scale = FindObjectOfType<Canvas>().transform.localScale;
        
	}

	void ChangeBonusWin(int newWin)
    {
        WinNum = newWin;
        SecondRoundWinText.text = WinNum.ToString();
    }

	void FixedUpdate ()
	{
	    if (_explosion)
	    {
	       // Grows the explosion by 0.1 per fixed tick. Starting at 0.15, it passes 10 after about
	       // 99 ticks, then is reset to 0.15 and hidden for its next use.
	       if(ExplosionGO.transform.localScale.x>10)
            {
                ExplosionGO.transform.localScale = new Vector3(0.15f,0.15f,0.15f);
                _explosion = false;
                ExplosionGO.SetActive(false);
            }
            else                ExplosionGO.transform.localScale=new Vector3(ExplosionGO.transform.localScale.x+0.1f, ExplosionGO.transform.localScale.y+0.1f, ExplosionGO.transform.localScale.z+0.1f);
        }
	    if (_endRound)
	    {
	       // The end-round image grows the same way, from 0.1 to past 11 in about 110 ticks. When
	       // it finishes, round one ends and round two starts with a fresh pick count and vase
	       // list.
	       if(EndRoundGO.transform.localScale.x>11)
            {
                EndRoundGO.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
                _endRound = false;
                EndRoundGO.SetActive(false);
	            
                EndFirstStep();
	            _step = 0;
	            _clickedVases = new List<int>();
            }
            else                EndRoundGO.transform.localScale=new Vector3(EndRoundGO.transform.localScale.x+0.1f, EndRoundGO.transform.localScale.y+0.1f, EndRoundGO.transform.localScale.z+0.1f);
        }
        // Scrolls the sky only while its parent is shown, moving each piece left by 0.5 per tick.
        if (SkyList[0].transform.parent.gameObject.activeSelf)
        {
            for (var i = 0; i < SkyList.Count; i++)
	        {
	            SkyList[i].transform.position =
	                new Vector2(SkyList[i].transform.position.x - 0.5f, SkyList[i].transform.position.y);
	            // A piece that reaches _skyEndCoordX is placed past the other piece by the same
	            // gap it had. For example, with SkyList[0] at -0.5 and SkyList[1] at 100,
	            // SkyList[0] moves to 200.5. The wrap reads only indexes 0 and 1.
	            if (SkyList[i].transform.position.x <= _skyEndCoordX)
	            {
	                if (i == 0)
	                {
	                    SkyList[0].transform.position =
	                        new Vector2(
	                            SkyList[1].transform.position.x+ (SkyList[1].transform.position.x - SkyList[0].transform.position.x), SkyList[1].transform.position.y);
	                }
	                else
	                {
	                    SkyList[1].transform.position =
	                        new Vector2(
	                            SkyList[0].transform.position.x + (SkyList[0].transform.position.x - SkyList[1].transform.position.x), SkyList[0].transform.position.y);
	                }
            }
	        }
        }
        // Counts the pending win into WinNum step by step. With 120 pending and a step of 50, it
        // adds 50, then 50, then the remaining 20 and stops. An exact multiple takes one extra
        // tick that adds 0.
        if (_gettingMoney)
	    {
	        if (_moneyWin - _getMoneyStep >= 0)
	        {
	            ChangeBonusWin(WinNum + _getMoneyStep);
	            _moneyWin -= _getMoneyStep;
	        }
	        else
	        {
	            ChangeBonusWin(WinNum + _moneyWin);
	            _moneyWin = 0;
	            _gettingMoney = false;
	            print("END MONEY");
	            // After one round-two pick the player gets another pick; otherwise the bonus ends
	            // one second later.
	            if (_step != 1)
	            {
	                StateController.WaitController.Wait(1f, EndBonus);
	            }
                else _readyToClick = true;
	        }
	    }
        

	    
		
}

    //Start Bonus
    public void StartBonus()
    {
        print("StartBonus");
        _roundID = 0;
        _step = 0;
        _readyToClick = false;
        SecondRoundWinText.text = string.Empty;
        ChangeBonusWin(0);
		SecondRoundWinText.gameObject.SetActive(true);
        StateController.SoundController.PlayAudio(41,2);
        CloseWalls();
    }

    /// <summary>
    /// Plays the closing frames, then either opens the next round after 1.5 seconds or, when
    /// _roundID is -1, starts the closing show. In that case the main win block moves under the
    /// bonus panels, shows WinNum and slides down by two thirds of the screen height, and then
    /// _showWin, _endShow and _changeParent run in turn.
    /// </summary>
    private void CloseWalls()
    {
        Wall.SetActive(true);
        StateController.SpriteAnimationController.StartAnimation(Wall, WallSpriteAnim.GetRange(0, 9),3);
	    if (_roundID != -1)				StateController.WaitController.Wait(1.5f, OpenWalls);
		else
		{
			_tmpParent = StateController.WinAnimController.MainBlock.transform.parent;
			StateController.WinAnimController.MainBlock.transform.SetParent(Rounds[0].transform.parent);
			StateController.WinAnimController.MainBlock.transform.GetChild(0).GetComponent<Text>().text = WinNum.ToString();
			StateController.SoundController.PlayAudio(14, 2);
			StateController.MoveController.ObjToMove.Add(new MoveModel
			{
				Obj = StateController.WinAnimController.MainBlock,
				PosToMov =
					StateController.WinAnimController.MainBlock.transform.position -
					new Vector3(0, Screen.height/1.5f, 0),
				Speed = 10,
				PlayAction =true,
                Action = _showWin
            });
		}
    }

	/// <summary>
	/// Holds the win on screen for two seconds before _endShow slides it back.
	/// </summary>
	private void _showWin()
	{
        StateController.WaitController.Wait(2f,_endShow);

	}

	/// <summary>
	/// Slides the block back up by the same distance. OpenWalls is scheduled 0.5 seconds later
	/// regardless of the move, and _changeParent runs when the move completes.
	/// </summary>
	private void _endShow()
	{
		StateController.WinAnimController.MainBlock.transform.SetParent(Rounds[0].transform.parent);
		StateController.WinAnimController.MainBlock.transform.GetChild(0).GetComponent<Text>().text = WinNum.ToString();
		StateController.MoveController.ObjToMove.Add(new MoveModel
		{
			Obj = StateController.WinAnimController.MainBlock,
			PosToMov =
				StateController.WinAnimController.MainBlock.transform.position +
				new Vector3(0, Screen.height / 1.5f, 0),
			Speed = 10,
			PlayAction = true,
			Action = _changeParent
		});
		StateController.WaitController.Wait(0.5f, OpenWalls);
	}

	private void _changeParent()
	{
		StateController.WinAnimController.MainBlock.transform.SetParent(_tmpParent);
		StateController.WinAnimController.MainBlock.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
	}

	/// <summary>
	/// For a real round, asks the math module for that round's values before showing its panel, so
	/// the switch below reads values for the current _roundID.
	/// </summary>
	void OpenWalls()
    {

        if (_roundID != -1)
        {
            MathModule.SpinModel.WinModel.BonusStep = _roundID;
            MathModule.BonusMath();
            Rounds[_roundID].SetActive(true);
        }
        StateController.SpriteAnimationController.StartAnimation(Wall, WallSpriteAnim.GetRange(10,9),3,false,false,2);

        switch (_roundID)
        {
            // Closing branch: EndFirstStep resets the round-two buttons and panels, Rounds[1] is
            // hidden again, and the win animation controller ends the bonus.
            case -1:
                EndFirstStep();
                Rounds[1].SetActive(false);
				//---------WIN-------
				StateController.WinAnimController.EndBonus();
                break;
            case 0:
                _step = 0; //Нулевая попытка
                _firstRound();
		
                break;
            // Round two resets the pick count and vase list and enables picks; the loop only logs
            // the round-two values.
            case 1:
				EndFirstStep();
                _step = 0;
                _clickedVases = new List<int>();
                var betsWithWin = MathModule.SpinModel.WinModel.SecondStepBonus;
                for (int i = 0; i < betsWithWin.Count; i++)
                {
                    print(betsWithWin[i]);
                }
                _readyToClick = true;
                break;
            // The final round shows the two ThirdStepBonus multipliers on FinalGO[0] and
            // FinalGO[1], so a pick id must be 0 or 1.
            case 2:
                FinalTxt[0].text = MathModule.SpinModel.WinModel.ThirdStepBonus[0].ToString();
                FinalTxt[1].text = MathModule.SpinModel.WinModel.ThirdStepBonus[1].ToString();
                _readyToClick = true;
                FinalGO[0].SetActive(true);
                FinalGO[1].SetActive(true);
                break;
        }
      
    }

    /// <summary>
    /// Multiplies the current win by the chosen multiplier and counts the result in over about 50
    /// ticks. The amount is added on top of WinNum, so 200 with x2 gives _moneyWin 400, a step of
    /// 8, and a final total of 600. The step is kept at 1 or more so that small amounts still
    /// finish.
    /// </summary>
    public void FinalClick(int id)
    {
        if (!_readyToClick)
            return;
        _readyToClick = false;
        FinalGO[id].SetActive(false);
        _moneyWin = WinNum*MathModule.SpinModel.WinModel.ThirdStepBonus[id];
        print("you win " + _moneyWin);
        _getMoneyStep = _moneyWin/50;
        if (_getMoneyStep <= 0) _getMoneyStep = 1;
        _gettingMoney = true;
    }
    //первая игра
    private void _firstRound()
    {
        print("READY 1st ROUND");
        _readyToClick = true;

    }
    private void _playAudio()
    {
		
    }


    /// <summary>
    /// Plays the next-level animation over round two's panel, then closes the walls after 1.5
    /// seconds.
    /// </summary>
    private void _showNewLevelSecond()
    {
        NextLevel.transform.position = Rounds[1].transform.position;
        NextLevel.SetActive(true);

        NextLevel.GetComponent<Image>().sprite = NextSprites[0];
        StateController.SpriteAnimationController.StartAnimation(NextLevel, NextSprites, 2);
        // Moves to the next round index before the walls close, so OpenWalls opens that round.
        _roundID++;
        StateController.WaitController.Wait(1.5f, CloseWalls);
    }
    #region STEPS

    #endregion
    /// <summary>
    /// Round-one pick: animates the chosen button and its first child between the first light frame
    /// and their own sprites and plays the light sequence on the second child. It then writes "x"
    /// plus the multiplier on the button's third child and on SecondRoundCoofText. Clicking is not
    /// re-enabled here, so round one accepts one pick.
    /// </summary>
    public void OpenWall(int wallNum)
    {
      
        if (!_readyToClick)
        {
            print("Returned");
            return; //Уже активировано
        }
        StateController.SoundController.PlayAudio(42,2);
        _readyToClick = false;
        
        FirstRoundButtons[wallNum].GetComponent<Image>().sprite = PiramideLight[0];
        StateController.SpriteAnimationController.StartAnimation(FirstRoundButtons[wallNum], new List<Sprite> { PiramideLight[0], FirstRoundButtonSprites[wallNum] },  0, false, true);
        var child = FirstRoundButtons[wallNum].transform.GetChild(0).gameObject;
        var im = child.GetComponent<Image>();
        // The child's current sprite is saved before being replaced, so the animation can return
        // to it.
        var spr = im.sprite;
        im.sprite = PiramideLight[0];
        child.SetActive(true);
        StateController.SpriteAnimationController.StartAnimation(child, new List<Sprite> { PiramideLight[0], spr }, 0, false, true);
        var child1 = FirstRoundButtons[wallNum].transform.GetChild(1).gameObject;
        child1.SetActive(true);
        child1.GetComponent<Image>().sprite = PiramideLight[0];
        StateController.SpriteAnimationController.StartAnimation(child1, PiramideLight, 0, false, false, 5);
        var child2 = child1.transform.parent.GetChild(2).gameObject;
        var txtWin = "x"+ MathModule.SpinModel.WinModel.FirstStepBonus[wallNum];
        
        child2.GetComponent<Text>().text = txtWin;
        SecondRoundCoofText.text = txtWin;
        _coofWin = MathModule.SpinModel.WinModel.FirstStepBonus[wallNum];

        print("CLICKED");
    }


    /// <summary>
    /// Round-two pick: the won amount is the round-two value times the round-one multiplier,
    /// counted in at a fixed 50 per tick. Raising _step tells FixedUpdate how many picks have been
    /// made.
    /// </summary>
    public void OpenWallSecond(int wallNum)
    {
        if (!_readyToClick)
        {
            print("Returned");
            return; //Уже активировано
        }
        StateController.SoundController.PlayAudio(40,2);
        _readyToClick = false;
        _step++;

        StateController.SpriteAnimationController.StartAnimation(SecondRoundButtons[wallNum], new List<Sprite> { SecondRoundSprites[wallNum], PiramideLight[0]},
            0, false, true, 2);
        //зеленый фон от кнопки
        StateController.SpriteAnimationController.StopAnimation(SecondRoundWinAnim);
        SecondRoundWinAnim.SetActive(true);
        SecondRoundWinAnim.transform.position = new Vector3(
            SecondRoundButtons[wallNum].transform.position.x
            , SecondRoundWinAnim.transform.position.y, SecondRoundWinAnim.transform.position.z);
        SecondRoundWinAnim.GetComponent<Image>().sprite = PiramideLight[0];
        // A reversed copy leaves PiramideLight itself in name order for the other animations.
        var temp = new List<Sprite>(PiramideLight);
        temp.Reverse();
        StateController.SpriteAnimationController.StartAnimation(SecondRoundWinAnim,temp, 1,
            false, false, 2);
        _moneyWin = MathModule.SpinModel.WinModel.SecondStepBonus[wallNum]*_coofWin;
        _getMoneyStep = 50;
          _gettingMoney = true;


        print("CLICKED");
    }
    
    private void _wallOpened()
    {
        _readyToClick = true;
    }

    #region END STEPS

    /// <summary>
    /// Clears round one's chosen button and its children, asks the math module for round-two
    /// values, restores every round-two button to its own sprite and starts the round-two intro
    /// animations. It also resets WinNum and _step. It runs when the end-round growth finishes and
    /// again when the bonus closes.
    /// </summary>
    private void EndFirstStep()
    {
        print("END FIRST STEP");
        NextLevel.SetActive(false);
        Rounds[0].SetActive(false);
        Rounds[1].SetActive(true);
        _goStopAnim.transform.parent.GetComponent<Image>().sprite = PiramideLight[0];
        foreach (Transform child in _goStopAnim.transform.parent)
        {
            child.gameObject.SetActive(false);
        }
        
        MathModule.SpinModel.WinModel.BonusStep = 1;
        MathModule.BonusMath();
        for (int i = 0; i < SecondRoundButtons.Count; i++)
        {
            SecondRoundButtons[i].SetActive(true);
            SecondRoundButtons[i].GetComponent<Image>().sprite = SecondRoundSprites[i];
        }

        DustrTransformSecondRound.SetActive(true);
        //не показывать анимацию
        StateController.SpriteAnimationController.StopAnimation(_goStopAnim);
        
        
        DustrTransformSecondRound.GetComponent<Image>().sprite = DustTransformSecondRoundSprites[0];
        StateController.SpriteAnimationController.StartAnimation(DustrTransformSecondRound, DustTransformSecondRoundSprites, 2, false,false,4);
        StateController.SpriteAnimationController.StartAnimation(SecondRoundAnim, SecondRoundAnimSprites, 1, true);
        WinNum = 0;
        _step = 0;

    }

    //В конце приходит сумма выиграша
    public void EndBonus()
    {
        StateController.ButtonController.SetWin(StateController.ButtonController.WinNum + WinNum);
        _roundID = -1;
        CloseWalls();
        SecondRoundWinText.text = string.Empty;
        SecondRoundWinText.gameObject.SetActive(false);
    }


    #region ANIMACTION WINING
    /// <summary>
    /// Starts the round-one win effect on child1GO: loops light frames 15 to 59, shows its sibling
    /// at index 2, and places the explosion and end-round images halfway between the child and its
    /// parent. It schedules those images for 1 and 1.75 seconds, and the end-round growth then ends
    /// round one in FixedUpdate.
    /// </summary>
    public void StartLoopAnim(GameObject child1GO)
    {

        print(1);
        child1GO.SetActive(true);
        StateController.SpriteAnimationController.StartAnimation(child1GO, PiramideLight.GetRange(15,45), 0, true, false, -1);
        var child2GO = child1GO.transform.parent.GetChild(2).gameObject;
        child2GO.SetActive(true);
        ExplosionGO.transform.position = (child1GO.transform.position + child1GO.transform.parent.position) / 2;
        EndRoundGO.transform.position = (child1GO.transform.position + child1GO.transform.parent.position) / 2;
        
        StateController.WaitController.Wait(1, _explosionFirstStep);

        StateController.WaitController.Wait(1.75f, _endRoundFirstStep);
        _goStopAnim = child1GO;
        
        

        
    }

    private void _explosionFirstStep()
    {
        ExplosionGO.SetActive(true);
        
        _explosion = true;
    }

    private void _endRoundFirstStep()
    {
        EndRoundGO.SetActive(true);
        _endRound = true;
    }

    /// <summary>
    /// Finishes the round-two intro by hiding the dust image, enabling picks and showing the win
    /// text.
    /// </summary>
    public void PlayRuchagAnim(GameObject go)
    {
        print("PlayRuchagAnim");
        DustrTransformSecondRound.SetActive(false);
        _readyToClick = true;
        SecondRoundWinText.gameObject.SetActive(true);

    }

    #endregion

    #endregion
}
