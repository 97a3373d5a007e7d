/*
 * Holds the parent curve keys of one curve key and raises RelationshipChanged whenever that set
 * actually changes. Adding checks for an existing entry, so each key is stored at most once.
 * Callers read the keys through a read-only wrapper, so every change goes through the add, remove
 * and clear methods that fire the event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships
{
    public class CurveRelationshipModel
    {
        private readonly List<IKey> _parentCurveKeys;
        public event EventHandler<EventArgs> RelationshipChanged;

        public IKey CurveKey { get; }

        public ReadOnlyCollection<IKey> ParentCurveKeys => _parentCurveKeys.AsReadOnly();

        public bool HasParents => _parentCurveKeys.Count > 0;

        public bool HasSingleParent => _parentCurveKeys.Count == 1;

        /// <summary>
        /// Throws InvalidOperationException unless exactly one parent is stored, so it throws with
        /// zero parents too; check HasSingleParent before reading it.
        /// </summary>
        public IKey SingleParentCurveKey
        {
            get
            {
                if (!HasSingleParent)
                {
                    throw new InvalidOperationException("The curve has more than one parent.");
                }

                return _parentCurveKeys.ElementAt(0);
            }
        }

        public int ParentCount => _parentCurveKeys.Count;

        public CurveRelationshipModel(IKey curveKey)
        {
            _parentCurveKeys = new List<IKey>();
            CurveKey = curveKey;
        }

        /// <summary>
        /// A key that is already present is ignored and no event is raised, so subscribers only
        /// hear of real changes; the remove method likewise stays silent for unknown keys.
        /// </summary>
        public void AddParentCurve(IKey curveKey)
        {
            if (_parentCurveKeys.Contains(curveKey) == false)
            {
                _parentCurveKeys.Add(curveKey);
                RaiseRelationshipChanged();
            }
        }

        public void RemoveParentCurve(IKey curveKey)
        {
            if (_parentCurveKeys.Contains(curveKey))
            {
                _parentCurveKeys.Remove(curveKey);
                RaiseRelationshipChanged();
            }
        }

        /// <summary>
        /// Raises the event even when the list was already empty.
        /// </summary>
        public void ClearParentCurves()
        {
            _parentCurveKeys.Clear();
            RaiseRelationshipChanged();
        }

        private void RaiseRelationshipChanged()
        {
            RelationshipChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
