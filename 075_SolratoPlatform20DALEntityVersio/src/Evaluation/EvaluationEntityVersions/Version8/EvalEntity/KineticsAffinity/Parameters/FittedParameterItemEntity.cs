/*
 * A fitted parameter's name, its fitted value and that value's standard error.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Parameters
{
    public class FittedParameterItemEntity
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public double StandardError { get; set; }
    }
}
