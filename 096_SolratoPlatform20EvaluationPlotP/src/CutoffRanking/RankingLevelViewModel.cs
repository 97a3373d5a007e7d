/*
 * One editable cell of the rankings table, a cut-off on one group's boundary model for one
 * ranking. It labels itself as "group, ranking" and copies its Response to the clipboard as a
 * number, or null when Response is unset. Pasted text goes to DisplayedResponse. It never reports
 * errors, and Recalculate only re-raises Response and IsActive.
 */
using System.Globalization;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    internal class RankingLevelViewModel: CutOffBase, IDynamicDataGridCellViewModel
    {
        public Ranking Ranking { get; }

        public object CopyToClipboardValue() => Response.HasValue ? Response.Value : null;

        object IDynamicDataGridCellViewModel.CopyToClipboardValue => Response.HasValue ? Response.Value : null;
        public bool AcceptsClipboardPaste => true;

        public void ClipboardPaste(string value)
        {
            DisplayedResponse = value;
        }

        public bool IsFocusable => true;

        public override bool HasErrors => false;

        /// <summary>
        /// Each instance gets its own automation id when it is constructed.
        /// </summary>
        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public RankingLevelViewModel(Ranking ranking, IGroupBoundary model, ICutOffCallback cutOffCallback, string groupName, IGxPFeature gxPFeature): base(model, cutOffCallback, gxPFeature)
        {
            // For example, group "A" with a ranking named "High" gives "A, High".
            GroupName = string.Format(CultureInfo.CurrentCulture, "{0}, {1}", groupName, ranking.Name);
            Ranking = ranking;
        }

        public void Created()
        { }

        public override void Recalculate()
        {
            RaisePropertyChanged(() => Response);
            RaisePropertyChanged(() => IsActive);
        }
    }
}
