/*
 * Results of one fit: a validity flag and message, parameters found missing, the chi-squared
 * value, the fitted parameters, U-value results and quality control results.
 */
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.QualityControl;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels;

public class FitResultsEntity
{
    public bool IsValid { get; set; }

    public FitModelMessageDal Message { get; set; }

    public MissingParametersEntity MissingParameters { get; set; }

    /// <summary>
    /// Chi2 is a plain double with no marker for an absent value, unlike the nullable UValue in
    /// UValueResultsEntity.
    /// </summary>
    public double Chi2 { get; set; }

    public List<ParameterEntity> FittedParameters { get; set; }

    public UValueResultsEntity UValueResults { get; set; }

    public QualityControlResultsEntity QualityControlResults { get; set; }
}
