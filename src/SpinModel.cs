namespace MathInitilize
{
    public class SpinModel
    {
        /// <summary>The last spin's symbols, [reel, row]: 5 reels of 3 rows.</summary>
        public int[,] Symbols = new int[5, 3];
        public WinModel WinModel = new WinModel();
    }
}
