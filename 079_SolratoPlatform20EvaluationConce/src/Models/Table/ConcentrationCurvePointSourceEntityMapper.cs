/*
 * Converts curve point sources to persisted entities and back. Concentration column sources become
 * a ConcentrationColumnSourceEntity that carries only an enum value. Formula sources go through a
 * formula mapper built around this instance. Anything else falls through to the common default
 * mapper. On the way back, each column type builds a new source bound to the injected point value
 * provider, so ColumnTypeOrNullFromSource and SourceFromColumnType must list the same types for a
 * round trip to work.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table
{
	public class ConcentrationCurvePointSourceEntityMapper : ICurvePointSourceEntityMapper
	{
		private readonly IPointValueProvider _pointValueProvider;

		public IFormulaPointSourceEntityMapper FormulaPointSourceEntityMapper { get; }

		public ConcentrationCurvePointSourceEntityMapper(IPointValueProvider pointValueProvider)
		{
			_pointValueProvider = pointValueProvider;
			// This runs in the constructor after the provider field is set, so the property is
			// ready before any mapping call.
			FormulaPointSourceEntityMapper = new FormulaPointSourceEntityMapper(this);
		}

		public CurveSourceEntity EntityFromSource(ICurvePointSource curvePointSource)
		{
			// Column types are tested first, so a source is treated as a formula only when it is
			// none of the eleven concentration types.
			ConcentrationColumnTypeDal? columnType = ColumnTypeOrNullFromSource(curvePointSource);
			if (columnType != null)
			{
				return new ConcentrationColumnSourceEntity
				{
					ColumnType = columnType.Value
				};
			}
			if (curvePointSource is FormulaPointSource formulaSource)
			{
				return FormulaPointSourceEntityMapper.CreateFormulaPointSourceEntity(formulaSource);
			}
			// Sources that are neither concentration columns nor formulas go to the shared default
			// mapper.
			return CommonCurvePointSourceEntityMapper.Default.EntityFromSource(curvePointSource);
		}

		public ICurvePointSource SourceFromEntity(CurveSourceEntity curveSourceEntity)
		{
			if (curveSourceEntity is ConcentrationColumnSourceEntity columnSourceEntity)
			{
				return SourceFromColumnType(columnSourceEntity.ColumnType);
			}
			if (curveSourceEntity is FormulaPointSourceEntity formulaSourceEntity)
			{
				// The formula's variables are first rebuilt into sources, keyed by name, and then
				// handed to the FormulaPointSource together with the entity.
				Dictionary<string, ICurvePointSource> variableTable = FormulaPointSourceEntityMapper.CreateVariableTable(formulaSourceEntity.VariableTable);
				return new FormulaPointSource(formulaSourceEntity, variableTable);
			}
			return CommonCurvePointSourceEntityMapper.Default.SourceFromEntity(curveSourceEntity);
		}

		/// <summary>
		/// Tests run in sequence with is, so a source that matches more than one listed type
		/// through inheritance takes the first match. A null result is what lets EntityFromSource
		/// go on to its formula and default branches.
		/// </summary>
		private static ConcentrationColumnTypeDal? ColumnTypeOrNullFromSource(ICurvePointSource curvePointSource)
		{
			if (curvePointSource is CalibrationCurveSource)
			{
				return ConcentrationColumnTypeDal.CalibrationCurve;
			}
			if (curvePointSource is CalculatedConcentrationSource)
			{
				return ConcentrationColumnTypeDal.CalculatedConcentration;
			}
			if (curvePointSource is MeasuredConcentrationSource)
			{
				return ConcentrationColumnTypeDal.MeasuredConcentration;
			}
			if (curvePointSource is MeasuredResponseSource)
			{
				return ConcentrationColumnTypeDal.MeasuredResponse;
			}
			if (curvePointSource is AverageCalculatedConcentrationSource)
			{
				return ConcentrationColumnTypeDal.AverageCalculatedConcentration;
			}
			if (curvePointSource is CoefficientOfVariationSource)
			{
				return ConcentrationColumnTypeDal.CV;
			}
			if (curvePointSource is ComparedToExpectedSource)
			{
				return ConcentrationColumnTypeDal.ComparedToExpected;
			}
			if (curvePointSource is NormalizationFactorSource)
			{
				return ConcentrationColumnTypeDal.NormalizationFactor;
			}
			if (curvePointSource is NormalizationRunSource)
			{
				return ConcentrationColumnTypeDal.NormalizationRun;
			}
			if (curvePointSource is NormalizationCycleSource)
			{
				return ConcentrationColumnTypeDal.NormalizationCycle;
			}
			if (curvePointSource is AverageComparedToExpectedSource)
			{
				return ConcentrationColumnTypeDal.AverageComparedToExpected;
			}
			return null;
		}

		private ICurvePointSource SourceFromColumnType(ConcentrationColumnTypeDal columnType)
		{
			switch (columnType)
			{
				case ConcentrationColumnTypeDal.CalibrationCurve:
					return new CalibrationCurveSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.CalculatedConcentration:
					return new CalculatedConcentrationSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.MeasuredConcentration:
					return new MeasuredConcentrationSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.MeasuredResponse:
					return new MeasuredResponseSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.AverageCalculatedConcentration:
					return new AverageCalculatedConcentrationSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.CV:
					return new CoefficientOfVariationSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.ComparedToExpected:
					return new ComparedToExpectedSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.NormalizationFactor:
					return new NormalizationFactorSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.NormalizationRun:
					return new NormalizationRunSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.NormalizationCycle:
					return new NormalizationCycleSource(_pointValueProvider);
				case ConcentrationColumnTypeDal.AverageComparedToExpected:
					return new AverageComparedToExpectedSource(_pointValueProvider);
				default:
					// An enum value with no case here, such as an unknown number read from
					// storage, throws instead of returning null.
					throw new ArgumentException("Invalid columnType.", nameof(columnType));
			}
		}

		/// <summary>
		/// Builds a throwaway mapper with a null provider just to learn which concrete class a
		/// column type produces. The created source is discarded, so this only works while every
		/// source constructor accepts a null provider; an unlisted column type throws
		/// ArgumentException.
		/// </summary>
		public static Type SourceTypeFromColumnType(ConcentrationColumnTypeDal columnType)
		{
			return new ConcentrationCurvePointSourceEntityMapper(null).SourceFromColumnType(columnType).GetType();
		}
	}
}
