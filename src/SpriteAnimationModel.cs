/*
 * One object's animation: its settings, plus Frame and Count, which FixedUpdate advances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class SpriteAnimationModel
    {
        public List<Sprite> Frames;
        public int Delay;
        public bool Loop;
        public bool Fade;
        public int EndAction;
        public int Frame;
        public int Count;
    }
}
