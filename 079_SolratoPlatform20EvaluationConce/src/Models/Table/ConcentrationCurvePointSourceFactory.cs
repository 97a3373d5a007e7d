/*
 * Builds a fresh array of all eleven concentration curve point sources, and every source shares
 * the point value provider given at construction. Each call to Create returns new instances, so
 * callers never share source objects between calls.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table
{
	public class ConcentrationCurvePointSourceFactory
	{
		private readonly IPointValueProvider _pointValueProvider;

		public ConcentrationCurvePointSourceFactory(IPointValueProvider pointValueProvider)
		{
			_pointValueProvider = pointValueProvider;
		}

		/// <summary>
		/// Holds the same eleven types, in the same order, as the entity mapper's column type
		/// switch.
		/// </summary>
		public IReadOnlyCollection<ICurvePointSource> Create()
		{
			return new ICurvePointSource[]
			{
				new CalibrationCurveSource(_pointValueProvider),
				new CalculatedConcentrationSource(_pointValueProvider),
				new MeasuredConcentrationSource(_pointValueProvider),
				new MeasuredResponseSource(_pointValueProvider),
				new AverageCalculatedConcentrationSource(_pointValueProvider),
				new CoefficientOfVariationSource(_pointValueProvider),
				new ComparedToExpectedSource(_pointValueProvider),
				new NormalizationFactorSource(_pointValueProvider),
				new NormalizationRunSource(_pointValueProvider),
				new NormalizationCycleSource(_pointValueProvider),
				new AverageComparedToExpectedSource(_pointValueProvider)
			};
		}
	}
}
