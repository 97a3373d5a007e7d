/*
 * Supplies a numeric, one-decimal column whose value for each curve is the response that the
 * sensorgram model calculates for it. That response is passed on unchanged, boxed as an object.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
	public class ResponseSelectedRangeSource : ICurvePointSource
	{
		private readonly IEpitopeBinningSensorgramModel _sensorgramModel;

		public bool IsNumeric
		{
			get { return true; }
		}

		public ValueFormatType ValueFormatType
		{
			get { return ValueFormatType.OneDecimal; }
		}

		public ResponseSelectedRangeSource(IEpitopeBinningSensorgramModel sensorgramModel)
		{
			_sensorgramModel = sensorgramModel;
		}

		public object ValueFor(ICurveModel curve)
		{
			return _sensorgramModel.CalculateResponse(curve);
		}
	}
}
