/*
 * Runs the main game's turn. StartSpin charges the total bet and has MathModule draw the symbols.
 * After 1 s of game time through WaitController, _endSpin shows the win and either returns to
 * ReadyToSpin or switches to Bonus and opens the bonus screen. Double settles the pending win at
 * even odds after the same wait, and TakeWin moves the win into the balance. PlayerAction stays
 * false while a spin, double or bonus is pending, which also holds back the autoplay that
 * FixedUpdate runs through the panel.
 */
using MathInitilize;
using UnityEngine;

namespace Assets.Scripts
{
    public class ReadyToSpinState : MonoBehaviour
    {
        #region Properties
        public bool PlayerAction = true;
        public bool IsDouble;
        public bool IsAutoGame;
        #endregion

        private void Awake()
        {
            StateController.ReadyToSpinState = this;
        }

        /// <summary>
        /// Autoplay clicks spin whenever the game is ready, which takes a pending win or spins; it
        /// turns itself off when the balance can't pay the next spin.
        /// </summary>
        private void FixedUpdate()
        {
            if (!IsAutoGame || StateController.CurrentState != StateController.EnumStateType.ReadyToSpin || !PlayerAction)
                return;
            var panel = StateController.ButtonController;
            // Autoplay stops only when no win is pending and the balance is short, for example win
            // 0, balance 40 and total bet 50. With a win pending it clicks spin anyway.
            if (panel.WinNum == 0 && panel.BalanceNum < panel.TotalBetNum) panel.AutoClick();
            else panel.SpinClick();
        }

        public void StartSpin()
        {
            var panel = StateController.ButtonController;
            // With too little balance there is no charge and no change of state.
            if (panel.BalanceNum < panel.TotalBetNum)
                return;
            panel.SetBalance(panel.BalanceNum - panel.TotalBetNum);
            StateController.CurrentState = StateController.EnumStateType.Spin;
            // Cleared before the wait so that autoplay, which checks PlayerAction each step,
            // cannot click again in the meantime.
            PlayerAction = false;
            MathModule.Spin(panel.LinesCountNum, panel.BetNum);
            StateController.WaitController.Wait(1f, _endSpin);
        }

        /// <summary>Shows the spin's win, then opens the bonus when the spin started it.</summary>
        private void _endSpin()
        {
            StateController.ButtonController.SetWin(MathModule.SpinModel.WinModel.Win);
            if (!MathModule.SpinModel.WinModel.IsBonus)
            {
                StateController.CurrentState = StateController.EnumStateType.ReadyToSpin;
                PlayerAction = true;
                return;
            }
            // PlayerAction stays false here. WinAnimController.EndBonus sets it back to true.
            StateController.CurrentState = StateController.EnumStateType.Bonus;
            StateController.WinAnimController.Bonus.gameObject.SetActive(true);
            StateController.WinAnimController.Bonus.StartBonus();
        }

        public void TakeWin()
        {
            var panel = StateController.ButtonController;
            panel.SetBalance(panel.BalanceNum + panel.WinNum);
            panel.SetWin(0);
        }

        public void Double()
        {
            IsDouble = true;
            PlayerAction = false;
            StateController.WaitController.Wait(1f, _endDouble);
        }

        private void _endDouble()
        {
            StateController.ButtonController.SetWin(MathModule.Double(StateController.ButtonController.WinNum));
            IsDouble = false;
            PlayerAction = true;
        }

        public void ChangeAutoGame()
        {
            IsAutoGame = !IsAutoGame;
        }
    }
}
