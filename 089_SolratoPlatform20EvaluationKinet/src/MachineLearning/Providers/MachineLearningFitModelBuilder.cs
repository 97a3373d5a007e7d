/*
 * Fluent builder that records, for each fit parameter, how its fit settings should be set.
 * BuildForSeries then creates a serial steady-state affinity fit model for a series and applies
 * those choices. Each public With call works on a clone and returns it, so one builder can serve
 * as a shared template for several chains. Default keeps the creator's settings. Copied takes
 * FitPublic and the start expression from the series' current fit when that fit is steady state.
 * Robust fits globally from data-derived start expressions. Constant fixes the parameter at a
 * given value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
	internal sealed class MachineLearningFitModelBuilder : IMachineLearningFitModelBuilder
	{
		public MachineLearningFitModelBuilder(FitModelCreator fitModelCreator, IConcentrationUnitProvider concentrationUnitProvider, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
		{
			_fitModelCreator = fitModelCreator;
			_concentrationUnitProvider = concentrationUnitProvider;
			_variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
		}

		/// <summary>
		/// Clone first, so the builder the caller holds keeps its settings and can start other
		/// chains.
		/// </summary>
		public IMachineLearningFitModelBuilder WithDefaultSettingsFor(MachineLearningFitParameter parameter)
		{
			return Clone().WithDefaultSettingsForThis(parameter);
		}

		public IMachineLearningFitModelBuilder WithCopiedSettingsFor(MachineLearningFitParameter parameter)
		{
			return Clone().WithCopiedSettingsForThis(parameter);
		}

		public IMachineLearningFitModelBuilder WithRobustSettingsFor(MachineLearningFitParameter parameter)
		{
			return Clone().WithRobustSettingsForThis(parameter);
		}

		public IMachineLearningFitModelBuilder WithConstantSettingsFor(MachineLearningFitParameter parameter, double value)
		{
			return Clone().WithConstantSettingsForThis(parameter, value);
		}

		private IMachineLearningFitModelBuilder WithDefaultSettingsForThis(MachineLearningFitParameter parameter)
		{
			_settingsTypes[parameter] = ParameterSettingsType.Default;
			// Resets any earlier constant, so the map never keeps a value for a parameter that is
			// not in Constant mode.
			_constantSettings[parameter] = 0.0;
			return this;
		}

		private IMachineLearningFitModelBuilder WithCopiedSettingsForThis(MachineLearningFitParameter parameter)
		{
			_settingsTypes[parameter] = ParameterSettingsType.Copied;
			_constantSettings[parameter] = 0.0;
			return this;
		}

		private IMachineLearningFitModelBuilder WithRobustSettingsForThis(MachineLearningFitParameter parameter)
		{
			_settingsTypes[parameter] = ParameterSettingsType.Robust;
			_constantSettings[parameter] = 0.0;
			return this;
		}

		private IMachineLearningFitModelBuilder WithConstantSettingsForThis(MachineLearningFitParameter parameter, double value)
		{
			_settingsTypes[parameter] = ParameterSettingsType.Constant;
			_constantSettings[parameter] = value;
			return this;
		}

		/// <summary>
		/// Builds a fresh model on every call. Settings chosen in this builder are applied in the
		/// order of the parameter enum.
		/// </summary>
		public FitModelAffinity BuildForSeries(IFeatureSeriesModel seriesModel)
		{
			// Serial grouping with the steady-state identifier makes the creator produce an
			// affinity model.
			var fitSettings = _fitModelCreator.CreateFitSettingsEntity(KineticGroupingMode.Serial, MachineLearningFitHelper.SteadyStateIdentifier);
			// The cast throws InvalidCastException if the creator returns a model that is not
			// FitModelAffinity.
			var fitModelAffinity = (FitModelAffinity)FitModelCreator.CreateFitModel(seriesModel, fitSettings, _concentrationUnitProvider, _variableAndResponseInjectionProvider);

			foreach (var parameter in AllParameters)
			{
				var templateParameterItem = MachineLearningFitHelper.GetParameter(fitModelAffinity, parameter);
				switch (_settingsTypes[parameter])
				{
					case ParameterSettingsType.Default:
						break;
					case ParameterSettingsType.Copied:
						// When the series' current fit is not steady state, Copied leaves the
						// creator's settings as they are, the same as Default.
						if (MachineLearningFitHelper.IsCurrentSteadyState(seriesModel))
						{
							var currentParameterItem = MachineLearningFitHelper.GetParameter(seriesModel.CurrentFitModelAffinity.Settings, parameter);
							templateParameterItem.FitPublic = currentParameterItem.FitPublic;
							templateParameterItem.StartValueExpression = currentParameterItem.StartValueExpression;
						}

						break;
					case ParameterSettingsType.Robust:
						templateParameterItem.FitPublic = ParameterFitPublic.FitGlobal;
						templateParameterItem.StartValueExpression = RobustStartValueExpressions[parameter];
						break;
					case ParameterSettingsType.Constant:
						templateParameterItem.FitPublic = ParameterFitPublic.Fixed;
						// Invariant culture always writes '.' as the decimal point, and "0.0"
						// rounds to one decimal. For example, 12.34 becomes "12.3" and 1234.5
						// stays "1234.5".
						templateParameterItem.StartValueExpression = _constantSettings[parameter].ToString("0.0", CultureInfo.InvariantCulture);
						break;
				}
			}

			return fitModelAffinity;
		}

		/// <summary>
		/// Copies both per-parameter maps but shares the injected collaborators, which are never
		/// changed here.
		/// </summary>
		private MachineLearningFitModelBuilder Clone()
		{
			var machineLearningFitModelBuilder = new MachineLearningFitModelBuilder(_fitModelCreator, _concentrationUnitProvider, _variableAndResponseInjectionProvider);
			foreach (var parameter in AllParameters)
			{
				machineLearningFitModelBuilder._settingsTypes[parameter] = _settingsTypes[parameter];
				machineLearningFitModelBuilder._constantSettings[parameter] = _constantSettings[parameter];
			}

			return machineLearningFitModelBuilder;
		}

		/// <summary>
		/// Start expressions for Robust mode. KD starts at the geometric mean of the x range (XMin
		/// 1 and XMax 100 give 10), Rmax at the y span and offset at the lowest y.
		/// </summary>
		private static readonly IReadOnlyDictionary<MachineLearningFitParameter, string> RobustStartValueExpressions = new Dictionary<MachineLearningFitParameter, string>
																													   {
																														   {MachineLearningFitParameter.KD, "Sqrt(XMin*XMax)"},
																														   {MachineLearningFitParameter.Rmax, "YMax-YMin"},
																														   {MachineLearningFitParameter.offset, "YMin"},
																													   };

		/// <summary>
		/// Clone and BuildForSeries index this map and _constantSettings for every enum value, so
		/// each MachineLearningFitParameter value needs an entry in both. Robust mode also looks
		/// values up in RobustStartValueExpressions.
		/// </summary>
		private readonly Dictionary<MachineLearningFitParameter, ParameterSettingsType> _settingsTypes = new Dictionary<MachineLearningFitParameter, ParameterSettingsType>
																											  {
																												  {MachineLearningFitParameter.KD, ParameterSettingsType.Default},
																												  {MachineLearningFitParameter.Rmax, ParameterSettingsType.Default},
																												  {MachineLearningFitParameter.offset, ParameterSettingsType.Default},
																											  };

		private readonly Dictionary<MachineLearningFitParameter, double> _constantSettings = new Dictionary<MachineLearningFitParameter, double>
																								{
																									{MachineLearningFitParameter.KD, 0.0},
																									{MachineLearningFitParameter.Rmax, 0.0},
																									{MachineLearningFitParameter.offset, 0.0},
																								};

		private enum ParameterSettingsType
		{
			Default,
			Copied,
			Robust,
			Constant,
		}

		private static IEnumerable<MachineLearningFitParameter> AllParameters { get; } = System.Enum.GetValues(typeof(MachineLearningFitParameter)).Cast<MachineLearningFitParameter>();
		private readonly FitModelCreator _fitModelCreator;
		private readonly IConcentrationUnitProvider _concentrationUnitProvider;
		private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;
	}
}
