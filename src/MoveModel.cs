/*
 * One pending move for MoveController: object, target, per-step distance and arrival callback.
 */
using System;
using UnityEngine;

namespace Assets.Scripts
{
    public class MoveModel
    {
        public GameObject Obj;
        public Vector3 PosToMov;
        public float Speed;
        public bool PlayAction;
        public Action Action;
    }
}
