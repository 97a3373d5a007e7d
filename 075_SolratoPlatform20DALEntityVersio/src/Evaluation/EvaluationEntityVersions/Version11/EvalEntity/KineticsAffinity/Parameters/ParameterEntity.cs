/*
 * Joins a parameter identifier, made of a key and a name, with its fitted value item.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters
{
    public class ParameterEntity
    {
        public ParameterIdentifierEntity ParameterIdentifierEntity { get; set; }
        public FittedParameterItemEntity FittedParameterItemEntity { get; set; }
    }
}
