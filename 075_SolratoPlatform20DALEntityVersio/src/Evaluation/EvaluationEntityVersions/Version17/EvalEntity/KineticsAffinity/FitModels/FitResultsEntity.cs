/*
 * Outcome of a fit: validity and message, any missing parameters, chi-squared, the fitted
 * parameter values, and the U-value and quality control results.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.QualityControl;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }

        public FitModelMessageDal Message { get; set; }

        /// <summary>
        /// Missing names are split by whether each appears in the initial values table.
        /// </summary>
        public MissingParametersEntity MissingParameters { get; set; }

        public double Chi2 { get; set; }

        public List<ParameterEntity> FittedParameters { get; set; }

        public UValueResultsEntity UValueResults { get; set; }

        public QualityControlResultsEntity QualityControlResults { get; set; }
    }
}
