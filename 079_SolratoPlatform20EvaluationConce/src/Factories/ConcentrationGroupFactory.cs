/*
 * Builds the concentration groups for the data model from the grouping model's curve groups, then
 * sets up the results calculator and the thumbnail groups. CreateConcentrationGroups picks the
 * report point, creates the groups, assigns them, calculates and builds thumbnails.
 * OpenConcentrationGroups uses the groups already in the data model and builds the calculator and
 * thumbnails without calculating. Recalculate does nothing until one of these two has run.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
	public class ConcentrationGroupFactory
	{
		private readonly ConcentrationDataModel _dataModel;
		private readonly IConcentrationCurveFinder _curveFinder;
		private readonly GroupingModel _groupingModel;
		/// <summary>
		/// Stays null until InitializeResultsCalculator runs, and is replaced on each Create or
		/// Open call.
		/// </summary>
		private ResultsCalculator _resultsCalculator;

		/// <summary>
		///		True if all curves in the model have the same concentration unit.
		/// </summary>
		public bool IsConcentrationUnitSameForAllCurves
		{
			get 
			{
				var groups = _groupingModel.CurveGroups.ToList();
				var curviesPerGroups = groups.SelectMany(g => g.Curves);
				// The unit comes from the first curve of the first group. If there is no group,
				// the first group has no curves, or that unit is null, the property returns true.
				var firstCurve = groups.FirstOrDefault();
				var firstUnit = firstCurve
					?.Curves.FirstOrDefault()
					?.ConcentrationUnit;

				if (firstUnit != null)
				{

					// The static Equals also handles null units: a curve with a null unit differs
					// from a non-null first unit.
					var groupingModelUniqueConcentrationUnit = curviesPerGroups.All(c => Equals(c.ConcentrationUnit, firstUnit));

					return groupingModelUniqueConcentrationUnit;
				}

				return true;
			}
		}

		public ConcentrationGroupFactory(ConcentrationDataModel dataModel, IConcentrationCurveFinder curveFinder, GroupingModel groupingModel)
		{
			_dataModel = dataModel;
			_curveFinder = curveFinder;
			_groupingModel = groupingModel;
		}

		public void CreateConcentrationGroups()
		{
			// The report point is chosen first because every group's creation receives it.
			_dataModel.SelectedReportPoint = ConcentrationReportPointModel.FindPreferred(_curveFinder.FilteredCurves, _dataModel.SelectedReportPoint, _dataModel.VariableAndResponseInjections.VariableInjection.InjectionType);
			var concentrationGroupEntities = new List<ConcentrationGroupEntity>();
			// This entity list and this curve number instance are passed to every group's
			// creation, so all groups share them.
			var calibrationCurveNumber = new CalibrationCurveNumber();

			// When the units differ, the result is an empty list, which is still assigned and
			// calculated.
			var concentrationGroups = IsConcentrationUnitSameForAllCurves
				? _groupingModel.CurveGroups
					.Select(curveGroup => ConcentrationGroupModelFactory.Create(curveGroup.LongGroupKey, _dataModel.GroupingMode, curveGroup.Curves.ToList(), _dataModel.SelectedReportPoint, _dataModel.VariableAndResponseInjections.VariableInjection, _dataModel.CalibrationExpressionType,
						_dataModel.MeasuredValueType, _dataModel.CalibrationCurveType, concentrationGroupEntities, calibrationCurveNumber))
					.Where(g => g != null).ToList()
				: new List<ConcentrationGroupModel>();

			// The calculator is built from _dataModel.Groups, so Assign must come before
			// InitializeResultsCalculator.
			_dataModel.Assign(concentrationGroups, concentrationGroupEntities);
			InitializeResultsCalculator();
			_resultsCalculator.Calculate();
			CreateThumbnailGroups();
		}
		
		public void OpenConcentrationGroups()
		{
			InitializeResultsCalculator();
			CreateThumbnailGroups();
		}

		public void CreateThumbnailGroups()
		{
			var groups = _dataModel.Groups;
			// With exactly one group, parallel thumbnail keys hold only the solution.
			var isSingleGroup = groups.Count == 1;
			// Serial mode gives one thumbnail per group. The other modes give one thumbnail per
			// solution within each group.
			_dataModel.ThumbnailGroups = _dataModel.GroupingMode == ConcentrationGroupingMode.Serial
				? groups.Select(ConcentrationThumbnailGroupFactory.CreateSerial).ToList()
				: groups.SelectMany(g => ConcentrationThumbnailGroupFactory.CreateParallel(g, isSingleGroup)).ToList();
		}

		public void Recalculate(IReadOnlyCollection<IKey> curveKeys)
		{
			// Before Create or Open has run, the calculator is null and this call does nothing.
			_resultsCalculator?.Recalculate(curveKeys);
		}

		private void InitializeResultsCalculator()
		{
			_resultsCalculator = new ResultsCalculator(CreateChannelNormalizationCalculator(), CreateCalibrationCurveCalculatorFactory(), _dataModel.Groups);
		}

		private IChannelNormalizationCalculator CreateChannelNormalizationCalculator()
		{
			// Channel normalization is calculated in every mode except Serial.
			if (_dataModel.GroupingMode != ConcentrationGroupingMode.Serial)
			{
				return new ChannelNormalizationCalculator();
			}

			return new NoChannelNormalizationCalculator();
		}

		private ICalibrationCurveCalculatorFactory CreateCalibrationCurveCalculatorFactory()
		{
			// Only the Trends curve type uses the calibration expression type.
			if (_dataModel.CalibrationCurveType != CalibrationCurveType.Trends)
			{
				return new PrecedingCalibrationCurveCalculatorFactory();
			}

			return new TrendCalibrationCurveCalculatorFactory(_dataModel.CalibrationExpressionType);
		}
	}
}
