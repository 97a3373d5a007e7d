/*
 * Converts epitope binning curve point sources to persisted entities and back. EntityFromSource
 * tries three routes in turn: a fixed mapping of fourteen source types onto a column-type enum,
 * then formula sources through FormulaPointSourceEntityMapper, then
 * CommonCurvePointSourceEntityMapper.Default. SourceFromEntity checks the same routes in the same
 * order and rebuilds each column source with whichever injected model it needs. The two switch
 * statements must list the same pairs, or a saved column would reload as a different source or
 * throw.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table
{
	public class EpitopeBinningCurvePointSourceEntityMapper : ICurvePointSourceEntityMapper
	{
		/// <summary>
		/// Given to the antibody, antigen and molar-ratio sources when a column entity is turned
		/// back into a source.
		/// </summary>
		private readonly EpitopeBinningAssignableInjectionsModel _assignableInjections;
		/// <summary>
		/// Given to the antibody-number and bin-number sources.
		/// </summary>
		private readonly IEpitopeBinningResultsProvider _resultsProvider;
		/// <summary>
		/// Given to the selected-range response and blocking-class sources.
		/// </summary>
		private readonly IEpitopeBinningSensorgramModel _sensorgramModel;

		public IFormulaPointSourceEntityMapper FormulaPointSourceEntityMapper { get; }

		public EpitopeBinningCurvePointSourceEntityMapper(EpitopeBinningAssignableInjectionsModel assignableInjections, IEpitopeBinningResultsProvider resultsProvider, IEpitopeBinningSensorgramModel sensorgramModel)
		{
			_assignableInjections = assignableInjections;
			_resultsProvider = resultsProvider;
			_sensorgramModel = sensorgramModel;
			// Built with a reference back to this mapper, and used in both directions for formula
			// entities and their variable tables.
			FormulaPointSourceEntityMapper = new FormulaPointSourceEntityMapper(this);
		}

		public CurveSourceEntity EntityFromSource(ICurvePointSource curvePointSource)
		{
			// A non-null value means the source is one of the fixed epitope binning columns, and
			// the entity stores only that enum value.
			var columnType = ColumnTypeOrNullFromSource(curvePointSource);
			if (columnType != null)
			{
				return new EpitopeBinningColumnSourceEntity { ColumnType = columnType.Value };
			}
			if (curvePointSource is FormulaPointSource formulaPointSource)
			{
				return FormulaPointSourceEntityMapper.CreateFormulaPointSourceEntity(formulaPointSource);
			}
			// Any source that is neither a column source nor a formula source goes to the shared
			// default mapper.
			return CommonCurvePointSourceEntityMapper.Default.EntityFromSource(curvePointSource);
		}

		public ICurvePointSource SourceFromEntity(CurveSourceEntity curveSourceEntity)
		{
			if (curveSourceEntity is EpitopeBinningColumnSourceEntity columnSourceEntity)
			{
				// A column entity holds nothing but the enum, so a new source is created from the
				// current models. For example, PrimaryAntibodyNumber yields a new
				// PrimaryAntibodyNumberSource over _resultsProvider.
				return SourceFromColumnType(columnSourceEntity.ColumnType);
			}
			if (curveSourceEntity is FormulaPointSourceEntity formulaPointSourceEntity)
			{
				// The variable table is rebuilt first because the FormulaPointSource constructor
				// takes it.
				var variableTable = FormulaPointSourceEntityMapper.CreateVariableTable(formulaPointSourceEntity.VariableTable);
				return new FormulaPointSource(formulaPointSourceEntity, variableTable);
			}
			return CommonCurvePointSourceEntityMapper.Default.SourceFromEntity(curveSourceEntity);
		}

		/// <summary>
		/// Type patterns also match subclasses of a listed source. A null result means the source
		/// is not a column source; a FormulaPointSource, for example, gets null, and
		/// EntityFromSource moves on to the formula branch.
		/// </summary>
		private static EpitopeBinningColumnTypeDal? ColumnTypeOrNullFromSource(ICurvePointSource curvePointSource)
		{
			switch (curvePointSource)
			{
				case PrimaryAntibodySource _:
					return EpitopeBinningColumnTypeDal.PrimaryAntibody;
				case SecondaryAntibodySource _:
					return EpitopeBinningColumnTypeDal.SecondaryAntibody;
				case PrimaryAntibodyNumberSource _:
					return EpitopeBinningColumnTypeDal.PrimaryAntibodyNumber;
				case SecondaryAntibodyNumberSource _:
					return EpitopeBinningColumnTypeDal.SecondaryAntibodyNumber;
				case AntigenSource _:
					return EpitopeBinningColumnTypeDal.Antigen;
				case ResponseSelectedRangeSource _:
					return EpitopeBinningColumnTypeDal.ResponseSelectedAntibody;
				case BlockingClassSource _:
					return EpitopeBinningColumnTypeDal.BlockingClass;
				case BinNumberPrimaryAntibodySource _:
					return EpitopeBinningColumnTypeDal.BinNumberPrimaryAntibody;
				case BinNumberSecondaryAntibodySource _:
					return EpitopeBinningColumnTypeDal.BinNumberSecondaryAntibody;
				case SubtractionCurvePointSource _:
					return EpitopeBinningColumnTypeDal.SubtractedCurves;
				case MolarRatioAgVsAb1Source _:
					return EpitopeBinningColumnTypeDal.MolarRatioAgVsAb1;
				case MolarRatioAb1VsAgSource _:
					return EpitopeBinningColumnTypeDal.MolarRatioAb1VsAg;
				case MolarRatioAb2VsAgSource _:
					return EpitopeBinningColumnTypeDal.MolarRatioAb2VsAg;
				case MolarRatioAb2VsAb1Source _:
					return EpitopeBinningColumnTypeDal.MolarRatioAb2VsAb1;
				default:
					return null;
			}
		}

		/// <summary>
		/// Inverse of ColumnTypeOrNullFromSource. Each call returns a new instance wired to the
		/// model that its source type takes.
		/// </summary>
		private ICurvePointSource SourceFromColumnType(EpitopeBinningColumnTypeDal columnType)
		{
			switch (columnType)
			{
				case EpitopeBinningColumnTypeDal.PrimaryAntibody:
					return new PrimaryAntibodySource(_assignableInjections);
				case EpitopeBinningColumnTypeDal.SecondaryAntibody:
					return new SecondaryAntibodySource(_assignableInjections);
				case EpitopeBinningColumnTypeDal.PrimaryAntibodyNumber:
					return new PrimaryAntibodyNumberSource(_resultsProvider);
				case EpitopeBinningColumnTypeDal.SecondaryAntibodyNumber:
					return new SecondaryAntibodyNumberSource(_resultsProvider);
				case EpitopeBinningColumnTypeDal.Antigen:
					return new AntigenSource(_assignableInjections);
				case EpitopeBinningColumnTypeDal.ResponseSelectedAntibody:
					return new ResponseSelectedRangeSource(_sensorgramModel);
				case EpitopeBinningColumnTypeDal.BlockingClass:
					return new BlockingClassSource(_sensorgramModel);
				case EpitopeBinningColumnTypeDal.BinNumberPrimaryAntibody:
					return new BinNumberPrimaryAntibodySource(_resultsProvider);
				case EpitopeBinningColumnTypeDal.BinNumberSecondaryAntibody:
					return new BinNumberSecondaryAntibodySource(_resultsProvider);
				case EpitopeBinningColumnTypeDal.SubtractedCurves:
					return new SubtractionCurvePointSource();
				case EpitopeBinningColumnTypeDal.MolarRatioAgVsAb1:
					return new MolarRatioAgVsAb1Source(_assignableInjections);
				case EpitopeBinningColumnTypeDal.MolarRatioAb1VsAg:
					return new MolarRatioAb1VsAgSource(_assignableInjections);
				case EpitopeBinningColumnTypeDal.MolarRatioAb2VsAg:
					return new MolarRatioAb2VsAgSource(_assignableInjections);
				case EpitopeBinningColumnTypeDal.MolarRatioAb2VsAb1:
					return new MolarRatioAb2VsAb1Source(_assignableInjections);
				default:
					// Reached by an enum value not listed above, such as an integer cast to the
					// enum with no named member.
					throw new ArgumentException("Invalid columnType.", nameof(columnType));
			}
		}

		/// <summary>
		/// Gives the runtime type that a column type reloads as. The temporary mapper gets null for
		/// all three models, and the source it builds is used only for GetType.
		/// </summary>
		public static Type SourceTypeFromColumnType(EpitopeBinningColumnTypeDal columnType)
		{
			var epitopeBinningCurvePointSourceEntityMapper = new EpitopeBinningCurvePointSourceEntityMapper(null, null, null);
			return epitopeBinningCurvePointSourceEntityMapper.SourceFromColumnType(columnType).GetType();
		}
	}
}
