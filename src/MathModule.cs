using System;
using System.Collections.Generic;
using System.Linq;

namespace MathInitilize
{
    public static class MathModule
    {
        #region Properties
        public static SpinModel SpinModel = new SpinModel();
        #endregion

        #region private fields
        private const int BonusSymbol = 9;
        private static readonly Random _random = new Random();
        private static int _totalBet;

        /// <summary>The 20 paylines: the row (0 top, 1 middle, 2 bottom) a line takes on each reel.</summary>
        private static readonly string[] _lines =
        {
            "11111", "00000", "22222", "01210", "21012", "00100", "22122", "12221", "10001", "10101",
            "12121", "01010", "21212", "11011", "11211", "02020", "20202", "01110", "21112", "10201"
        };

        /// <summary>What symbols 0 to 8 pay on a line for 3, 4 and 5 of a kind, times the bet.</summary>
        private static readonly int[,] _pays =
        {
            { 5, 20, 50 }, { 5, 20, 50 }, { 10, 30, 100 }, { 10, 30, 100 }, { 15, 50, 150 },
            { 20, 75, 200 }, { 25, 100, 300 }, { 50, 200, 500 }, { 100, 500, 1000 }
        };
        #endregion

        /// <summary>Draws the symbols at random and computes their win on the first lines.</summary>
        public static void Spin(int lines, int bet)
        {
            var symbols = new int[5, 3];
            for (var reel = 0; reel < 5; reel++)
                for (var row = 0; row < 3; row++)
                    symbols[reel, row] = _random.Next(BonusSymbol + 1);
            _totalBet = lines * bet;
            SpinModel = new SpinModel { Symbols = symbols, WinModel = Win(symbols, lines, bet) };
        }

        /// <summary>
        /// A line pays when 3, 4 or 5 of one symbol stand on it from the leftmost reel; 3 or more
        /// bonus symbols anywhere start the bonus.
        /// </summary>
        public static WinModel Win(int[,] symbols, int lines, int bet)
        {
            var win = 0;
            foreach (var line in _lines.Take(lines))
            {
                var first = symbols[0, line[0] - '0'];
                var count = 1;
                while (count < 5 && symbols[count, line[count] - '0'] == first) count++;
                if (first != BonusSymbol && count >= 3) win += _pays[first, count - 3] * bet;
            }
            return new WinModel { Win = win, IsBonus = symbols.Cast<int>().Count(s => s == BonusSymbol) >= 3 };
        }

        /// <summary>At even odds the win doubles or is lost.</summary>
        public static int Double(int win)
        {
            return _random.Next(2) == 0 ? win * 2 : 0;
        }

        /// <summary>
        /// Fills the current BonusStep's list: multipliers for the 5 walls, prizes for the 5 vases in
        /// whole multiples of the total bet of the spin that started the bonus, and the final two
        /// multipliers.
        /// </summary>
        public static void BonusMath()
        {
            var model = SpinModel.WinModel;
            switch (model.BonusStep)
            {
                case 0:
                    model.FirstStepBonus = _draw(5, 1, 5);
                    break;
                case 1:
                    model.SecondStepBonus = _draw(5, 1, 5).Select(p => p * _totalBet).ToList();
                    break;
                case 2:
                    model.ThirdStepBonus = _draw(2, 2, 5);
                    break;
            }
        }

        private static List<int> _draw(int count, int min, int max)
        {
            return Enumerable.Range(0, count).Select(i => _random.Next(min, max + 1)).ToList();
        }
    }
}
