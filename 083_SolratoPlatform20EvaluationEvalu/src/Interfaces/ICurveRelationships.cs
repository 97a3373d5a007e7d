/*
 * Registry of links between curve keys: add or remove relationship models, look up parents or
 * children for key lists, clear all, and raise RelationshipChanged.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface ICurveRelationships
    {
        event EventHandler<EventArgs> RelationshipChanged;

        void AddRelationship(CurveRelationshipModel curveRelationship);
        /// <summary>
        /// Overload that builds the relationship model from one curve key and returns it.
        /// </summary>
        CurveRelationshipModel AddRelationship(IKey curveKey);

        void RemoveRelationship(CurveRelationshipModel curveRelationship);

        CurveRelationshipModel GetCurveParents(IKey curveKey);
        IEnumerable<IKey> GetCurveParentKeys(List<IKey> curveKeys);
        IEnumerable<IKey> GetCurveChildrenKeys(List<IKey> curveKeys);

        void Clear();
    }
}
