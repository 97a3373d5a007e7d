/*
 * Result of one fit: a validity flag, a message, the chi-squared value, and the fitted parameters
 * keyed by ParameterKeyEntity, whose Equals and GetHashCode decide lookups.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }
        public FitModelMessageDal Message { get; set; }
        public double Chi2 { get; set; }
        public Dictionary<ParameterKeyEntity, FittedParameterItemEntity> Parameters { get; set; }
    }
}
