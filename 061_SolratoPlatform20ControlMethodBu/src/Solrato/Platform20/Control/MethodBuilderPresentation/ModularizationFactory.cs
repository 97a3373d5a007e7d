/*
 * Decides which command types, assay step types and injection types the method builder offers,
 * using the feature manager given at construction. It also brings a method template's stored
 * feature list in line with the features a method uses. Step types come out in a fixed order set
 * here, while command types keep the caller's order. Each call asks the feature manager again, so
 * the results follow its current answers.
 */
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.DAL.Entity.Models;
using InjectionType = Solrato.Platform20.Common.MethodBuilderModel.Models.InjectionType;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderPresentation
{
	public class ModularizationFactory
	{
		public IFeatureManager FeatureManager { get; private set; }

		public ModularizationFactory(IFeatureManager featureManager)
		{
			FeatureManager = featureManager;
		}

		/// <summary>
		/// Keeps the input order; only the feature-gated dual command type can be dropped, every
		/// other type passes through unchanged.
		/// </summary>
		public List<CommandType> AvailableCommandTypesInMethodBuilder(IEnumerable<CommandType> supportedCommands)
		{
			var commandTypes = new List<CommandType>();
			foreach (var commandType in supportedCommands)
			{
				switch (commandType)
				{
					// Dual is kept only when its feature is available. For example, input [Dual,
					// X] with the feature off gives [X]. Other types are added once per
					// occurrence, so duplicates in the input stay.
					case CommandType.Dual:
						if (FeatureManager.IsAvailableFeature(MethodBuilderFeatureValue.DualCommand))
						{
							commandTypes.Add(commandType);
						}
						break;
					default:
						commandTypes.Add(commandType);
						break;
				}
			}
			return commandTypes;
		}

		public List<AssayStepType> AvailableAssayStepsInMethodBuilder(IEnumerable<AssayStepType> supportedSteps)
		{
			// The set removes duplicates and makes lookups cheap. The output order comes only from
			// the calls below. For example, [General, Conditioning, General] gives [Conditioning,
			// General]. A null argument throws here.
			var supportedSet = supportedSteps.ToHashSet();
			var steps = new List<AssayStepType>();

			AddIfSupported(steps, AssayStepType.SetTemperature, supportedSet);
			AddIfSupported(steps, AssayStepType.Conditioning, supportedSet);
			AddIfSupported(steps, AssayStepType.Immobilization, supportedSet);

			// Rmax control is offered only when both the feature is licensed and the step is supported.
			if (FeatureManager.IsAvailableFeature(MethodBuilderFeatureValue.RMaxControl))
			{
				AddIfSupported(steps, AssayStepType.RmaxControl, supportedSet);
			}

			// Calibration needs both its feature and support in the input, just like Rmax control
			// above.
			if (FeatureManager.IsAvailableFeature(MethodBuilderFeatureValue.Calibration))
			{
				AddIfSupported(steps, AssayStepType.Calibration, supportedSet);
			}

			AddIfSupported(steps, AssayStepType.Startup, supportedSet);
			AddIfSupported(steps, AssayStepType.SolventCorrection, supportedSet);
			AddIfSupported(steps, AssayStepType.Analysis, supportedSet);

			if (FeatureManager.IsAvailableFeature(MethodBuilderFeatureValue.ChannelNormalization))
			{
				AddIfSupported(steps, AssayStepType.ChannelNormalization, supportedSet);
			}

			AddIfSupported(steps, AssayStepType.ConcentrationAnalysis, supportedSet);
			AddIfSupported(steps, AssayStepType.General, supportedSet);

			return steps;
		}

		/// <summary>
		/// Adds the value only if the caller's set contains it. Values not listed by the caller are
		/// skipped without error.
		/// </summary>
		private static void AddIfSupported<T>(List<T> list, T value, HashSet<T> supported)
		{
			if (supported.Contains(value))
			{
				list.Add(value);
			}
		}

		/// <summary>
		/// High performance and low sample consumption are always offered; clean screen only with
		/// the clean screen feature.
		/// </summary>
		public IList<InjectionType> AvailableInjectionTypesAnalyteCommand()
		{
			// The two base injection types are always first, in this order. CleanScreen, when its
			// feature is available, comes last.
			var injectionTypes = new List<InjectionType>();
			injectionTypes.Add(InjectionType.HighPerformance);
			injectionTypes.Add(InjectionType.LowSampleConsumption);

			if (FeatureManager.IsAvailableFeature(MethodBuilderFeatureValue.CleanScreen))
			{
				injectionTypes.Add(InjectionType.CleanScreen);
			}

			return injectionTypes;
		}

		public bool IsDilutionSupported()
		{
			return FeatureManager.IsAvailableFeature(MethodBuilderFeatureValue.Dilution);
		}

		public bool IsEpitopeBinningSetupSupported()
		{
			return FeatureManager.IsAvailableFeature(MethodBuilderFeatureValue.EpitopeBinningSetup);
		}

		public void UpdateDatabaseFeatures(MethodTemplate methodTemplate, Method method)
		{
			// First pass: each feature the method uses is mapped by name onto a
			// FeatureControlSoftwareValue. It is added to the template only if no entry has that
			// value yet, which prevents duplicates.
			foreach (Platform20.Common.FeatureManagement.Feature feature in FeatureManager.UsedFeatures(method))
			{
				FeatureControlSoftwareValue saveFeatureValue = feature.FeatureValue.MapByName<FeatureControlSoftwareValue>();

				if (methodTemplate.Features.All(x => x.Value != saveFeatureValue))
				{
					methodTemplate.Features.Add(new FeatureMethodTemplate
					{
						Value = saveFeatureValue
					});
				}
			}

			// Second pass: ToList copies the features so entries can be removed while looping.
			// UsedFeatures is queried again for each entry, and any entry whose value no used
			// feature maps to is removed. After both passes the template holds the mapped used
			// features.
			foreach (FeatureMethodTemplate feature in methodTemplate.Features.ToList())
			{
				if (FeatureManager.UsedFeatures(method).All(x => x.FeatureValue.MapByName<FeatureControlSoftwareValue>() != feature.Value))
				{
					methodTemplate.Features.Remove(feature);
				}
			}
		}
	}
}
