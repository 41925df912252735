using System.Collections.Generic;

namespace MathInitilize
{
    public class WinModel
    {
        public int Win;
        public bool IsBonus;
        public int BonusStep;
        /// <summary>A multiplier for each first-round wall.</summary>
        public List<int> FirstStepBonus = new List<int>();
        /// <summary>A prize in credits for each second-round vase.</summary>
        public List<int> SecondStepBonus = new List<int>();
        /// <summary>Two multipliers for the final round.</summary>
        public List<int> ThirdStepBonus = new List<int>();
    }
}
