/*
 * Plays frame-by-frame sprite animations on the Image of any object and registers itself in
 * StateController for other scripts. Each object has at most one animation, kept in a dictionary.
 * StartAnimation shows frame 0 at once, and FixedUpdate advances frames by a step counter or by a
 * fade-in. A finished non-looping animation is dropped before its end action runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class SpriteAnimationController : MonoBehaviour
    {
        #region private fields
        private readonly Dictionary<GameObject, SpriteAnimationModel> _animations = new Dictionary<GameObject, SpriteAnimationModel>();
        #endregion

        private void Awake()
        {
            StateController.SpriteAnimationController = this;
        }

        /// <summary>
        /// Plays the frames on go's Image, one every delay + 1 fixed steps, or with fade each coming in
        /// from transparent. A new animation on go replaces the old; a looping one repeats until
        /// stopped; a non-looping one keeps its last frame, then runs its end action: 2 hides go,
        /// 4 and 5 hand go to Bonus.PlayRuchagAnim and Bonus.StartLoopAnim.
        /// </summary>
        public void StartAnimation(GameObject go, List<Sprite> frames, int delay, bool loop = false, bool fade = false, int endAction = 0)
        {
            var animation = new SpriteAnimationModel { Frames = frames, Delay = delay, Loop = loop, Fade = fade, EndAction = endAction };
            _animations[go] = animation;
            // Frame 0 shows now. With delay 2 and four frames, frames 1, 2 and 3 follow at steps
            // 3, 6 and 9. At step 12 the animation ends with frame 3 left showing.
            _showFrame(go, animation);
        }

        public void StopAnimation(GameObject go)
        {
            _animations.Remove(go);
        }

        private void _showFrame(GameObject go, SpriteAnimationModel animation)
        {
            var image = go.GetComponent<Image>();
            image.sprite = animation.Frames[animation.Frame];
            // Every frame shown starts transparent. FixedUpdate adds 0.1 alpha per step and
            // advances only at full alpha, so a fade ignores Delay and takes about ten steps a
            // frame.
            if (animation.Fade) image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
        }

        private void FixedUpdate()
        {
            // Walks a copy of the keys, because the loop removes entries and end actions run other
            // code. An entry gone since the copy was taken is skipped.
            foreach (var go in _animations.Keys.ToList())
            {
                if (!_animations.TryGetValue(go, out var animation))
                    continue;
                if (animation.Fade)
                {
                    var image = go.GetComponent<Image>();
                    image.color = new Color(image.color.r, image.color.g, image.color.b, Math.Min(1, image.color.a + 0.1f));
                    if (image.color.a < 1) continue;
                }
                else if (animation.Count++ < animation.Delay) continue;
                animation.Count = 0;
                if (++animation.Frame == animation.Frames.Count)
                {
                    if (!animation.Loop)
                    {
                        // Removed before the end action, so an end action that starts a new
                        // animation on the same object keeps that new animation.
                        _animations.Remove(go);
                        _endAction(go, animation.EndAction);
                        continue;
                    }
                    animation.Frame = 0;
                }
                _showFrame(go, animation);
            }
        }

        private void _endAction(GameObject go, int endAction)
        {
            switch (endAction)
            {
                case 2:
                    go.SetActive(false);
                    break;
                case 4:
                    StateController.WinAnimController.Bonus.PlayRuchagAnim(go);
                    break;
                case 5:
                    StateController.WinAnimController.Bonus.StartLoopAnim(go);
                    break;
            }
        }
    }
}
