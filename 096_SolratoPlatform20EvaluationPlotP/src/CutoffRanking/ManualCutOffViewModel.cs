/*
 * Builds a CurveCutOffViewModel whose factory creates, for each curve group, a ManualCutOff over
 * that group's boundary from BoundariesSettings, named after the group key.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    class ManualCutOffViewModel : CurveCutOffViewModel<ManualCutOff>
    {
        public ManualCutOffViewModel(BoundariesSettings model, IGroupSelector groupSelector, ICutOffCallback cutOffCallback, IGxPFeature gxPFeature)
            : base(g => new ManualCutOff(model.BoundaryFor(g), cutOffCallback, gxPFeature) { GroupName = g.GroupKey}, groupSelector, cutOffCallback)
        {
        }
    }
}
