/*
 * The major heading row shows when at least one column has non-empty major heading text.
 * `ConnectViewModel` must be called before `IsMajorHeadingVisible` is read, because the view model
 * starts unset.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    // define visibility of table heading
    public class EpitopeBinningHeadingVisibilityProvider
    {
        private EpitopeBinningTableViewModel _viewModel;

        /// <summary>
        /// `Cast` throws if a column is not an `EpitopeBinningColumnViewModel`.
        /// </summary>
        private IEnumerable<EpitopeBinningColumnViewModel> Columns => _viewModel.Columns.Cast<EpitopeBinningColumnViewModel>();

        public bool IsMajorHeadingVisible => !Columns.All(c => string.IsNullOrEmpty(c.MajorHeadingText));

        public void ConnectViewModel(EpitopeBinningTableViewModel viewModel)
        {
            _viewModel = viewModel;
        }
    }
}
