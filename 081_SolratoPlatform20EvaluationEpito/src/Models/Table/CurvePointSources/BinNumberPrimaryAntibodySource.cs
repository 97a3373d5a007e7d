/*
 * Supplies a numeric, whole-number table column holding the bin of the first antibody in each
 * curve's interaction. Results are fetched from the provider on every call, and the curve key then
 * selects the interaction. The value is null when the curve has no interaction or when the first
 * antibody has no data.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
	public class BinNumberPrimaryAntibodySource : ICurvePointSource
	{
		private readonly IEpitopeBinningResultsProvider _resultProvider;

		public bool IsNumeric
		{
			get { return true; }
		}

		public ValueFormatType ValueFormatType
		{
			get { return ValueFormatType.NoDecimals; }
		}

		public BinNumberPrimaryAntibodySource(IEpitopeBinningResultsProvider resultProvider)
		{
			_resultProvider = resultProvider;
		}

		public object ValueFor(ICurveModel curve)
		{
			var results = _resultProvider.GetResults();
			var interaction = results.GetInteraction(curve.CurveKey);
			return interaction == null ? null : results.GetAntibodyData(interaction.First)?.BinId;
		}
	}
}
