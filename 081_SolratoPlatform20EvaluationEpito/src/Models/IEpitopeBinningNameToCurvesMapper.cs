using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    /// <summary>
    /// Records which curves belong to each antibody name while results are built.
    /// </summary>
    public interface IEpitopeBinningNameToCurvesMapper
    {
        void Add(string firstOriginalAntibodyName, string secondOriginalAntibodyName, ICurveModel curve);
        void ClearAntibodyMaps();
        void UpdateMetadata();
    }
}
