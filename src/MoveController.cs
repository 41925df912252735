using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class MoveController : MonoBehaviour
    {
        public List<MoveModel> ObjToMove = new List<MoveModel>();

        private void Awake()
        {
            StateController.MoveController = this;
        }

        /// <summary>
        /// Moves each object by its Speed a fixed step toward its target; on arrival the entry leaves
        /// the list and, where PlayAction is set, its Action runs.
        /// </summary>
        private void FixedUpdate()
        {
            foreach (var move in ObjToMove.ToList())
            {
                move.Obj.transform.position = Vector3.MoveTowards(move.Obj.transform.position, move.PosToMov, move.Speed);
                if (!move.Obj.transform.position.Equals(move.PosToMov))
                    continue;
                ObjToMove.Remove(move);
                if (move.PlayAction) move.Action();
            }
        }
    }
}
