/*
 * Links a parameter's identifier, a key and name, to its fitted value item.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterEntity
    { 
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
