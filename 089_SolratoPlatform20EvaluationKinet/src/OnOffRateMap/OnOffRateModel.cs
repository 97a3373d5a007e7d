/*
 * Wraps an on-off rate entity and the chart settings, captions and data-label models the caller
 * passes in, and asks a series provider which series exist and which are visible.
 * ApplyAutoScaleIfDataIsOutsideManualRange caches the last data bounds it received. When both
 * kinetic axes are manual, it widens any axis whose range does not contain the data. Static
 * factories build default entities: the kinetic chart gets fixed logarithmic ranges with KD on X
 * and ka on Y, and the affinity chart gets auto-scaled linear axes. DataLabelsModel maps the
 * selected label column to and from its entity form and lists the table's chosen columns after a
 * leading null entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap
{
	public class OnOffRateModel
	{
		private readonly ISeriesModelProvider _seriesModelProvider;

		/// <summary>
		/// These are the default manual ranges of the kinetic chart: KD from 1e-6 to 1 on X and ka
		/// from 100 to 1e9 on Y. They are read only by CreateDefaultKineticsEntity.
		/// </summary>
		private const float MinKdValue = 1e-6f;
		private const float MaxKdValue = 1;
		private const float MinKaValue = 100;
		private const float MaxKaValue = 1e9f;
		
		private OnOffRateEntity Entity { get; }
		public IEnumerable<SeriesModel> VisibleAndHiddenSeriesModels => _seriesModelProvider.VisibleAndHiddenSeriesModels;
		public IEnumerable<SeriesModel> VisibleSeriesModels => _seriesModelProvider.VisibleSeriesModels;
		public ChartSettingsModel KineticChartSettingsModel { get; }
		public ChartSettingsModel AffinityChartSettingsModel { get; }
		public ChartCaptionModel KineticChartCaptionModel { get; }
		public ChartCaptionModel AffinityChartCaptionModel { get; }
		private readonly KineticResultTableColumnMapper _mapper = new KineticResultTableColumnMapper();
		/// <summary>
		/// Reads and writes go straight through the entity, so the model keeps no copy of the
		/// choice; the mapper converts between the entity form and the column form on each access.
		/// </summary>
		public IResultTableColumn SelectedColorByChoice { get { return _mapper.ModelRepresentation(Entity.SelectedColorByChoice); } set { Entity.SelectedColorByChoice = _mapper.EntityRepresentation(value); } }
		public DataLabelsModel KineticsOnOffRateDataLabels { get; }
		public DataLabelsModel AffinityOnOffRateDataLabels { get; }

		/// <summary>
		/// These fields hold the bounds from the previous ApplyAutoScaleIfDataIsOutsideManualRange
		/// call. They start at the float extremes so that the first call with ordinary data bounds
		/// gets past the unchanged-bounds check.
		/// </summary>
		private float _minKa = float.MinValue;
		private float _maxKa = float.MaxValue;
		private float _minKd = float.MinValue;
		private float _maxKd = float.MaxValue;

		internal OnOffRateModel(OnOffRateEntity entity, ISeriesModelProvider seriesModelProvider, ChartSettingsModel kineticChartSettingsModel, ChartSettingsModel affinityChartSettingsModel, ChartCaptionModel kineticChartCaptionModel, ChartCaptionModel affinityChartCaptionModel, DataLabelsModel kineticsOnOffRateDataLabels, DataLabelsModel affinityOnOffRateDataLabels)
		{
			Entity = entity;
			_seriesModelProvider = seriesModelProvider;
			KineticChartSettingsModel = kineticChartSettingsModel;
			AffinityChartSettingsModel = affinityChartSettingsModel;
			KineticChartCaptionModel = kineticChartCaptionModel;
			AffinityChartCaptionModel = affinityChartCaptionModel;
			KineticsOnOffRateDataLabels = kineticsOnOffRateDataLabels;
			AffinityOnOffRateDataLabels = affinityOnOffRateDataLabels;
		}

		public bool IsSeriesModelVisible(SeriesModel seriesModel)
		{
			return _seriesModelProvider.IsSeriesModelVisible(seriesModel);
		}

		public static string OnOffRateChartSystemCaption()
		{
			return "On-off rate chart";
		}

		public static string KdChartSystemCaption()
		{
			return "KD chart";
		}

		/// <summary>
		/// Returns true only when at least one kinetic axis range was replaced. Nothing happens if
		/// either axis is auto-scaled, or if the bounds equal the cached ones. Because of that
		/// cache, a range the user narrows by hand after a widening is left alone until the data
		/// bounds change.
		/// </summary>
		public bool ApplyAutoScaleIfDataIsOutsideManualRange(float minKa, float maxKa, float minKd, float maxKd)
		{
			if (KineticChartSettingsModel.XAxisScale.IsAutoScale || KineticChartSettingsModel.YAxisScale.IsAutoScale)
				return false;

			// Comparing the difference with float.Epsilon, the smallest positive float, amounts to
			// an exact equality test on each of the four bounds.
			if (Math.Abs(minKd - _minKd) < float.Epsilon && Math.Abs(maxKd - _maxKd) < float.Epsilon &&
				Math.Abs(minKa - _minKa) < float.Epsilon && Math.Abs(maxKa - _maxKa) < float.Epsilon)
				return false;

			// The cache is updated before the range checks, so the same bounds return false next
			// time even when this call widened nothing.
			_minKa = minKa;
			_maxKa = maxKa;
			_minKd = minKd;
			_maxKd = maxKd;

			bool applyAutoScale = false;

			// Both ends are padded by a factor of two even when only one end lies outside the
			// range. Example: the X scale is 1e-6..1 and the data KD is 1e-7..0.5. The new minimum
			// is 0.5*min(1e-7, 1e-6) = 5e-8 and the new maximum is 2*max(0.5, 1) = 2.
			if (minKd < KineticChartSettingsModel.XAxisScale.Scale.Min ||
				maxKd > KineticChartSettingsModel.XAxisScale.Scale.Max)
			{
				minKd = 0.5f * Math.Min(minKd, KineticChartSettingsModel.XAxisScale.Scale.Min);
				maxKd = 2f * Math.Max(maxKd, KineticChartSettingsModel.XAxisScale.Scale.Max);
				KineticChartSettingsModel.XAxisScale.Scale = new FloatRange(minKd, maxKd);
				applyAutoScale = true;
			}

			// The Y axis (ka) uses the same rule. For a scale of 100..1e9 and data up to 5e9, the
			// new range is 50..1e10.
			if (minKa < KineticChartSettingsModel.YAxisScale.Scale.Min ||
				maxKa > KineticChartSettingsModel.YAxisScale.Scale.Max)
			{
				minKa = 0.5f * Math.Min(minKa, KineticChartSettingsModel.YAxisScale.Scale.Min);
				maxKa = 2f * Math.Max(maxKa, KineticChartSettingsModel.YAxisScale.Scale.Max);
				KineticChartSettingsModel.YAxisScale.Scale = new FloatRange(minKa, maxKa);
				applyAutoScale = true;
			}

			return applyAutoScale;
		}

		/// <summary>
		/// The default colour-by choice is the Solution variable of the given default variable
		/// injection. defaultInjects and its DefaultVariableInjection are dereferenced, so they
		/// must be non-null. The injection type is mapped to the DAL enum by member name.
		/// </summary>
		public static OnOffRateEntity CreateDefaultEntity(SubInjectionAssignmentsModel defaultInjects)
		{
			return new OnOffRateEntity
						{
							KineticsChartSettings = CreateDefaultKineticsEntity(),
							KineticsChartCaption = ChartCaptionModel.CreateDefaultEntity(isSystemCaptionShown: true),
							KineticsDataLabels = new DataLabelsEntity(),
							AffinityChartSettings = CreateDefaultAffinityEntity(),
							AffinityChartCaption = ChartCaptionModel.CreateDefaultEntity(isSystemCaptionShown: true),
							AffinityDataLabels = new DataLabelsEntity(),
							SelectedColorByChoice = new InjectResultColumnEntity
							                        	{
							                        		InjectVariable = new InjectVariableSourceEntity
							                        		                 	{
							                        		                 		Inject = new InjectionTypeAndIndexEntity
							                        		                 		         	{
							                        		                 		         		InjectionType = EnumConverter.MapByName<InjectionTypeDal>(defaultInjects.DefaultVariableInjection.InjectionType),
							                        		                 		         		Index = defaultInjects.DefaultVariableInjection.Index
							                        		                 		         	},
							                        		                 		InjectVariable = InjectVariableTypeDal.Solution
							                        		                 	}
							                        	}
						};
		}

		/// <summary>
		/// The kinetic chart defaults to manual logarithmic axes on both X and Y, using the
		/// constant ranges above, with the legend on the right.
		/// </summary>
		public static ChartSettingsEntity CreateDefaultKineticsEntity()
		{
			return new ChartSettingsEntity
						{
							LegendPlacementLocation = LegendPlacementLocationEnumDal.Right,
							IsXAutoScale = false,
							IsYAutoScale = false,
							IsXLogarithmic = true,
							IsYLogarithmic = true,
							SelectedColorByName = "",
							MinXScale = MinKdValue,
							MaxXScale = MaxKdValue,
							MinYScale = MinKaValue,
							MaxYScale = MaxKaValue
						};
		}

		/// <summary>
		/// The affinity chart defaults to auto-scaled linear axes. No min or max scale is set, so
		/// those fields keep whatever the entity type initialises them to.
		/// </summary>
		public static ChartSettingsEntity CreateDefaultAffinityEntity()
		{
			return new ChartSettingsEntity
						{
							LegendPlacementLocation = LegendPlacementLocationEnumDal.Right,
							IsXAutoScale = true,
							IsYAutoScale = true,
							IsXLogarithmic = false,
							IsYLogarithmic = false,
							SelectedColorByName = ""
						};
		}
	}

	/// <summary>
	/// Holds the selected data-label column in the entity. A null value means no label and is
	/// stored as a null source without going through the mapper, in both directions.
	/// </summary>
	public class DataLabelsModel
	{
		private readonly ResultTableModel _tableModel;
		private readonly DataLabelsEntity _entity;
		
		public IResultTableColumn SelectedDataLabel
		{
			get
			{
				return _entity.SelectedDataLabelSource != null
					? _mapper.ModelRepresentation(_entity.SelectedDataLabelSource)
					: null;
			}

			set
			{
				_entity.SelectedDataLabelSource = value == null ? null : _mapper.EntityRepresentation(value);
			}
		}

		private readonly KineticResultTableColumnMapper _mapper = new KineticResultTableColumnMapper();
		public DataLabelsModel(ResultTableModel tableModel, DataLabelsEntity entity)
		{
			_tableModel = tableModel;
			_entity = entity;
		}

		/// <summary>
		/// The null entry comes first, followed by the table's chosen columns. Concat is deferred,
		/// so those columns are enumerated only when the result is enumerated.
		/// </summary>
		public IEnumerable<IResultTableColumn> AvailableDataLabelSources()
		{
			return new IResultTableColumn[] { null }.Concat(_tableModel.ChosenColumns);
		}
	}
}
