/*
 * A cutoff that adds no values to CutOffBase; Recalculate derives nothing and only re-raises
 * Response and IsActive so that bindings reread the model.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;
using JetBrains.Annotations;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public class ManualCutOff : CutOffBase
    {
        public ManualCutOff(IGroupBoundary model, ICutOffCallback cutOffCallback, IGxPFeature gxPFeature)
            : base(model, cutOffCallback, gxPFeature)
        {
        }

        public override void Recalculate()
        {
            RaisePropertyChanged(() => Response);
            RaisePropertyChanged(() => IsActive);
        }
    }
}
