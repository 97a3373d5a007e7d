/*
 * Pairs a parameter's identifier (key and name) with its fitted value and standard error.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterEntity
    {
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }

        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
