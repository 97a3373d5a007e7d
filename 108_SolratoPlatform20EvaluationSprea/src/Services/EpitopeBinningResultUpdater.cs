/*
 * Runs epitope binning result refreshes and curve selection reads and writes on the thread of the
 * Dispatcher given at construction. Each method calls Dispatcher.Invoke and blocks until its
 * delegate has run there, so a caller on another thread can work with the result mapper and
 * selection objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <inheritdoc />
    public class EpitopeBinningResultUpdater : IEpitopeBinningResultUpdater
    {
        private readonly Dispatcher _userInterfaceDispatcher;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userInterfaceDispatcher">UI dispatcher</param>
        public EpitopeBinningResultUpdater(Dispatcher userInterfaceDispatcher)
        {
            _userInterfaceDispatcher = userInterfaceDispatcher;
        }

        /// <inheritdoc />
        public void UpdateResultMapper(EpitopeBinningResultMapper resultMapper, CurveGroupModel groupModel)
        {
            // Wraps the single group in a one-element array and passes false as the second
            // UpdateResults argument; what that flag controls is defined by the mapper.
            _userInterfaceDispatcher.Invoke(
                () => resultMapper.UpdateResults(new[] { groupModel }, false));
        }

        /// <inheritdoc />
        public void UpdateResultMapper(EpitopeBinningResultMapper resultMapper)
        {
            // The parameterless UpdateResults overload is passed as the delegate, so the mapper is
            // refreshed without a group list.
            _userInterfaceDispatcher.Invoke(resultMapper.UpdateResults);
        }

        /// <inheritdoc />
        public IReadOnlyCollection<ICurveModel> GetSelectedCurves(EpitopeBinningSelection selection)
        {
            // Returns whatever Selected holds, read on the dispatcher thread.
            return _userInterfaceDispatcher.Invoke(() => selection.Selected);
        }

        /// <inheritdoc />
        public void SetSelectedCurves(EpitopeBinningSelection selection, IReadOnlyCollection<ICurveModel> selectedCurves)
        {
            // Selection is applied by key only: each curve is projected to its CurveKey before
            // SetSelected receives the keys.
            _userInterfaceDispatcher.Invoke(
                () => selection.SetSelected(selectedCurves.Select(c => c.CurveKey)));
        }
    }
}
