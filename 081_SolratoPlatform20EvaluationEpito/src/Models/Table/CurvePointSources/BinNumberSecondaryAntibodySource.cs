/*
 * Supplies a numeric, whole-number column with the bin of the second antibody in each curve's
 * interaction. It fetches the current results on each call and looks up the interaction by curve
 * key. It yields null when there is no interaction for the curve or no data for its second
 * antibody.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
	public class BinNumberSecondaryAntibodySource : ICurvePointSource
	{
		private IEpitopeBinningResultsProvider _resultProvider;

		public bool IsNumeric
		{
			get { return true; }
		}

		public ValueFormatType ValueFormatType
		{
			get { return ValueFormatType.NoDecimals; }
		}

		public BinNumberSecondaryAntibodySource(IEpitopeBinningResultsProvider resultProvider)
		{
			_resultProvider = resultProvider;
		}

		public object ValueFor(ICurveModel curve)
		{
			var results = _resultProvider.GetResults();
			var interaction = results.GetInteraction(curve.CurveKey);
			return interaction == null ? null : results.GetAntibodyData(interaction.Second)?.BinId;
		}
	}
}
