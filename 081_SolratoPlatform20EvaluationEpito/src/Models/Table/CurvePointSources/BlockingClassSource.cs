/*
 * Supplies a text column that classifies each curve as blocking, non-blocking, no data or
 * uncertain. The sensorgram model calculates the blocking result for the curve, and GetBlockName
 * turns it into a label.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
	public class BlockingClassSource : ICurvePointSource
	{
		private readonly IEpitopeBinningSensorgramModel _sensorgramModel;

		public bool IsNumeric
		{
			get { return false; }
		}

		public ValueFormatType ValueFormatType
		{
			get { return ValueFormatType.Text; }
		}

		public BlockingClassSource(IEpitopeBinningSensorgramModel sensorgramModels)
		{
			_sensorgramModel = sensorgramModels;
		}

		public object ValueFor(ICurveModel curve)
		{
			return GetBlockName(_sensorgramModel.CalculateBlockingInfo(curve));
		}

		/// <summary>
		/// Static, so it needs no instance. Every value other than the three named cases is
		/// labelled "Uncertain", including any enum member not listed here.
		/// </summary>
		public static string GetBlockName(EpitopeBinningBlockResponse response)
		{
			switch ( response )
			{
				case EpitopeBinningBlockResponse.Blocking:
					return "Blocking";
				case EpitopeBinningBlockResponse.NonBlocking:
					return "Non-blocking";
				case EpitopeBinningBlockResponse.NoData:
					return "No data";
				default:
					return "Uncertain";
			}
		}
	}
}
