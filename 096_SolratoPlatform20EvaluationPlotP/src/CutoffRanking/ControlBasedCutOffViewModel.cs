/*
 * Builds a CurveCutOffViewModel whose factory creates, for each curve group, a ControlBasedCutOff
 * over that group's control-based boundary from BoundariesSettings, named after the group key.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    class ControlBasedCutOffViewModel : CurveCutOffViewModel<ControlBasedCutOff>
    {
        public ControlBasedCutOffViewModel(BoundariesSettings model, IGroupSelector groupSelector, ICutOffCallback cutOffCallback, IGxPFeature gxPFeature)
            : base(g => new ControlBasedCutOff(model.ControlBasedBoundaryFor(g), cutOffCallback, gxPFeature) { GroupName = g.GroupKey}, groupSelector, cutOffCallback)
        {
        }
    }
}
