using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class WinAnimController : MonoBehaviour
    {
        #region Properties
        public List<GameObject> LinesObjects;
        public List<List<Sprite>> Lines;
        public GameObject MainBlock;
        public Bonus Bonus;
        #endregion

        private void Awake()
        {
            StateController.WinAnimController = this;
        }

        /// <summary>
        /// Hides the bonus screen and hands back to the main game, with the bonus total already in
        /// the panel's win.
        /// </summary>
        public void EndBonus()
        {
            Bonus.gameObject.SetActive(false);
            StateController.CurrentState = StateController.EnumStateType.ReadyToSpin;
            StateController.ReadyToSpinState.PlayerAction = true;
        }
    }
}
