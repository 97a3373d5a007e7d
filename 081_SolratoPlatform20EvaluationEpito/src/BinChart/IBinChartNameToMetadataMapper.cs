using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    /// <summary>
    /// Gives the antibody names of each side of the pairs and their curves.
    /// </summary>
    public interface IBinChartNameToMetadataMapper
    {
        IReadOnlyCollection<ICurveModel> GetCurves(BinChartAntibodyOrder antibodyOrder, string antibodyName);
        IReadOnlyCollection<string> GetSelectedAntibodyNames(BinChartAntibodyOrder antibodyOrder);
        IReadOnlyCollection<string> GetOtherAntibodyNames(BinChartAntibodyOrder antibodyOrder);
    }
}
