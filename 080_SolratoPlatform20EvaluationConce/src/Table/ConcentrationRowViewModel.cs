/*
 * Represents one table row for a single point and tracks whether that point belongs to any of the
 * currently selected thumbnail groups, so the grid can mark it as secondarily selected.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    public class ConcentrationRowViewModel : PropertyChangedNotifier, IDynamicRowViewModel
    {
        private bool _isSecondarySelected;

        public PointModel Point { get; }

        public bool IsSecondarySelected
        {
            get => _isSecondarySelected;
            set => SetAndRaise(value, () => IsSecondarySelected, ref _isSecondarySelected);
        }

        public ConcentrationRowViewModel(PointModel point)
        {
            Point = point;
        }

        public void Selected(IReadOnlyCollection<ConcentrationThumbnailGroupModel> selectedGroups)
        {
            // True when any selected group contains this point; an empty collection clears the
            // flag.
            IsSecondarySelected = selectedGroups.Any(g => g.Contains(Point));
        }
    }
}
