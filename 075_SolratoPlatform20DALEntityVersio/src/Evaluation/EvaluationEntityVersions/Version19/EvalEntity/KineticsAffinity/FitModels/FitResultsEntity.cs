/*
 * Outcome of one fit, holding a validity flag and message, the Chi2 value, fitted and missing
 * parameters, the U-value result and quality control results. None of the lists or nested results
 * is created here.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels
{
    public class FitResultsEntity
    {
        public bool IsValid { get; set; }

        public FitModelMessageDal Message { get; set; }

        public MissingParametersEntity MissingParameters { get; set; }

        public double Chi2 { get; set; }

        public List<Parameters.ParameterEntity> FittedParameters { get; set; }

        public UValueResultsEntity UValueResults { get; set; }

        public QualityControl.QualityControlResultsEntity QualityControlResults { get; set; }
    }
}
