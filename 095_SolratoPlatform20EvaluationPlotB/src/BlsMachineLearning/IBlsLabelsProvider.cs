/*
 * For a curve key, gives its list of classification types and its curve shape annotation.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IBlsLabelsProvider
    {
        IReadOnlyList<BlsClassificationTypes> GetClassifications(IKey key);
        BlsCurveShape GetAnnotation(IKey key);
    }
}
