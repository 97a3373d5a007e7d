/*
 * Lets export code that runs off the user interface thread update epitope binning results and read
 * or change the curve selection. Each member hands its work to the stored dispatcher with a
 * synchronous Invoke, so the caller blocks until the user interface thread has finished.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
	public class EpitopeBinningResultUpdater : IEpitopeBinningResultUpdater
	{
		private readonly Dispatcher _userInterfaceDispatcher;

		public EpitopeBinningResultUpdater(Dispatcher userInterfaceDispatcher)
		{
			_userInterfaceDispatcher = userInterfaceDispatcher;
		}

		public void UpdateResultMapper(EpitopeBinningResultMapper resultMapper, CurveGroupModel groupModel)
		{
			// The single group is wrapped in a one-element array because UpdateResults takes a
			// collection; the meaning of the false argument is defined by the mapper.
			_userInterfaceDispatcher.Invoke(() => resultMapper.UpdateResults(new[] { groupModel}, false));
		}

		public void UpdateResultMapper(EpitopeBinningResultMapper resultMapper)
		{
			_userInterfaceDispatcher.Invoke(resultMapper.UpdateResults);
		}

		public IReadOnlyCollection<ICurveModel> GetSelectedCurves(EpitopeBinningSelection selection)
		{
			// The Selected collection is read on the user interface thread, and that object is
			// what the caller gets back.
			return _userInterfaceDispatcher.Invoke(() => selection.Selected);
		}

		public void SetSelectedCurves(EpitopeBinningSelection selection, IReadOnlyCollection<ICurveModel> selectedCurves)
		{
			// Only each curve's CurveKey is passed on; the Select is lazy, so the keys are
			// produced when SetSelected enumerates them on the user interface thread.
			_userInterfaceDispatcher.Invoke(() => selection.SetSelected(selectedCurves.Select(c => c.CurveKey)));
		}
	}
}
