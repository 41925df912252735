/*
 * Runs callbacks after a delay in game time. Wait turns seconds into a due step count using
 * Time.fixedDeltaTime, and each FixedUpdate counts one step, then removes and runs every entry
 * that is due.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class WaitController : MonoBehaviour
    {
        #region private fields
        private int _stepCount;
        private readonly List<(int Due, Action Action)> _waits = new List<(int Due, Action Action)>();
        #endregion

        private void Awake()
        {
            StateController.WaitController = this;
        }

        /// <summary>Runs the action once, after that much game time, counted in fixed steps.</summary>
        public void Wait(float seconds, Action action)
        {
            // A 1 s wait at 0.02 s per step is due 50 steps on, and a wait that rounds to 0 steps
            // runs on the next step.
            _waits.Add((_stepCount + (int)Math.Round(seconds / Time.fixedDeltaTime), action));
        }

        private void FixedUpdate()
        {
            _stepCount++;
            foreach (var wait in _waits.Where(w => w.Due <= _stepCount).ToList())
            {
                _waits.Remove(wait);
                wait.Action();
            }
        }
    }
}
