/*
 * Outcome of a fit: whether it is valid, a message, the chi-square value and the fitted
 * parameters. The parameters are keyed by ParameterKeyEntity, whose Equals and GetHashCode make
 * dictionary lookups match on value.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }

        public FitModelMessageDal Message { get; set; }

        public double Chi2 { get; set; }

        public Dictionary<ParameterKeyEntity, FittedParameterItemEntity> Parameters { get; set; }


    }
}
