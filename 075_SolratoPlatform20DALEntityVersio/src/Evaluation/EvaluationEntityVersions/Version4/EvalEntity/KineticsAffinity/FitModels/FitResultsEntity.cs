/*
 * Holds the outcome of one fit: a validity flag, a message value, the Chi2 figure and the fitted
 * parameters looked up by ParameterKeyEntity.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }
        public FitModelMessageDal Message { get; set; }
        public double Chi2 { get; set; }
        /// <summary>
        /// ParameterKeyEntity compares Key and ParameterName by ordinal value, and a null Key
        /// matches an empty one, so equal keys built separately find the same entry.
        /// </summary>
        public Dictionary<ParameterKeyEntity, FittedParameterItemEntity> Parameters { get; set; }
    }
}
