/*
 * Orders thumbnails the same way as their result-table rows. Each thumbnail is mapped to its curve
 * group, then to the row with that group's GroupKey, and the two rows are compared with the
 * table's current column sorters.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal class GroupComparer : IComparer<IThumbnailViewModel>
    {
        private readonly ResultsTable.ResultTableViewModel _resultTableViewModel;
        private readonly KineticsThumbnailsViewModel _kineticsThumbnails;

        public GroupComparer(ResultsTable.ResultTableViewModel resultTableViewModel, KineticsThumbnailsViewModel kineticsThumbnails)
        {
            _resultTableViewModel = resultTableViewModel;
            _kineticsThumbnails = kineticsThumbnails;
        }

        public int Compare(IThumbnailViewModel o1, IThumbnailViewModel o2)
        {
            return _resultTableViewModel.TableColumnSorters.Compare(RowForGroup(o1), RowForGroup(o2));
        }

        /// <summary>
        /// Returns null when no row has the thumbnail's group key, and that null goes to the
        /// sorters' Compare. The lambda calls FindCurveGroupModel once for each row it tests.
        /// </summary>
        private SeriesModel RowForGroup(IThumbnailViewModel o2)
        {
            return _resultTableViewModel.Rows.FirstOrDefault(
                r => r.GroupKey == _kineticsThumbnails.FindCurveGroupModel(o2).GroupKey);
        }
    }
}
