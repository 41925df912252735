namespace Assets.Scripts
{
    /// <summary>
    /// The registry the scripts read: the game's state and each controller, which registers itself
    /// in Awake.
    /// </summary>
    public static class StateController
    {
        public enum EnumStateType
        {
            ReadyToSpin,
            Spin,
            Bonus
        }

        public static EnumStateType CurrentState;
        public static ButtonController ButtonController;
        public static ReadyToSpinState ReadyToSpinState;
        public static WinAnimController WinAnimController;
        public static SoundController SoundController;
        public static SpriteAnimationController SpriteAnimationController;
        public static WaitController WaitController;
        public static MoveController MoveController;
    }
}
