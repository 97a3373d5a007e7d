/*
 * Lists of fit choices and start values for a parameter.
 */
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Parameters;

public class ParameterFitOptionsEntity
{
    public List<ParameterFitDal> Fit { get; set; }

    public List<string> StartValue { get; set; }

    /// <summary>
    /// ConvertAll with an identity function builds new lists holding the same elements, so the
    /// copy's lists can grow or shrink independently. A null Fit or StartValue throws.
    /// </summary>
    public ParameterFitOptionsEntity Clone()
    {
        return new ParameterFitOptionsEntity
        {
            Fit = Fit.ConvertAll(fit => fit),
            StartValue = StartValue.ConvertAll(value => value)
        };
    }
}
