/*
 * Holds a step's ordered cycle instances. CycleInstanceList is public, and AssayStep edits it
 * directly as well as through the add and remove methods. The two MoveCycleInstance overloads
 * reorder it, one by a clamped relative number of steps, the other to a 1-based position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed partial class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }

        public List<CycleInstance> CycleInstanceList { get; private set; }

        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        public void AddCycleInstance(CycleInstance cycleInstance)
        {
            CycleInstanceList.Add(cycleInstance);
        }

        public void RemoveCycleInstance(CycleInstance cycleInstance)
        {
            CycleInstanceList.Remove(cycleInstance);
        }

        public enum MoveDirection { Up, Down }
        /// <summary>
        /// Returns false when the item is already first (Up) or last (Down). Targets past either
        /// end are clamped: in a list of five, moving index 3 Down by 4 puts it at the end, and
        /// index 1 Up by 3 puts it at index 0.
        /// </summary>
        public bool MoveCycleInstance(CycleInstance cycleInstanceToMove, MoveDirection moveDirection, int stepsToMove)
        {
            bool moved = false;
            var currentIndex = CycleInstanceList.IndexOf(cycleInstanceToMove);
            if (moveDirection == MoveDirection.Up)
            {
                if (currentIndex > 0)
                {
                    CycleInstanceList.RemoveAt(currentIndex);
                    var newPos = (currentIndex - stepsToMove) < 0 ? 0 : currentIndex - stepsToMove;
                    CycleInstanceList.Insert(newPos, cycleInstanceToMove);
                    moved = true;
                }
            }
            else if (moveDirection == MoveDirection.Down)
            {
                if (currentIndex < (CycleInstanceList.Count - 1))
                {
                    CycleInstanceList.RemoveAt(currentIndex);
                    // The list is one shorter after RemoveAt, so Count here is the last insert
                    // index.
                    var newPos = ((currentIndex + stepsToMove) > CycleInstanceList.Count) ? CycleInstanceList.Count : currentIndex + stepsToMove;
                    CycleInstanceList.Insert(newPos, cycleInstanceToMove);
                    moved = true;
                }
            }
            return moved;
        }

        /// <summary>
        /// positionToMoveTo is 1-based: moving index 0 to position 3 in a five-item list removes it
        /// and inserts at index 2, making it third. Asking for its current position returns false.
        /// </summary>
        public bool MoveCycleInstance(CycleInstance cycleInstanceToMove, int positionToMoveTo)
        {
            var currentIndex = CycleInstanceList.IndexOf(cycleInstanceToMove);

            // Not found in collection or already there
            if (currentIndex < 0 || currentIndex + 1 == positionToMoveTo)
            {
                return false;
            }
            CycleInstanceList.RemoveAt(currentIndex);

            // If positionToMoveTo is out of range, the item simply goes to the end of the list
            if (CycleInstanceList.Count < positionToMoveTo)
            {
                CycleInstanceList.Insert(CycleInstanceList.Count, cycleInstanceToMove);
            }
            else
            {
                CycleInstanceList.Insert(positionToMoveTo - 1, cycleInstanceToMove);
            }
            
            return true;
        }
    }
}
