/*
 * Builds the default GroupingEntity used as a starting grouping configuration. The caller's
 * injection grouping types are stored on it, and grouping-choice entities are then appended to its
 * GroupingChoices list. Curve-level choices come first, each from its model's CreateDefaultEntity,
 * with Channel the only one set to included. After them, each injection grouping type gets a fixed
 * block of predefined injection-dependent choices, followed by one choice per user-defined
 * variable key the provider reports. The list order is therefore fixed by the order of the Add
 * calls and of the injection grouping types.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
	internal static class GroupingEntityCreator
	{
		/// <summary>
		/// Worked count: with two injection grouping types and three user-defined variable keys,
		/// GroupingChoices holds 10 curve-level choices plus 2 × (10 + 10 + 3 + 3) = 52 more, 62
		/// entries in all. An empty type list gives only the 10 curve-level choices. A type listed
		/// twice gets its block twice, since nothing removes duplicates.
		/// </summary>
		internal static GroupingEntity CreateDefaultEntity(
			[NotNull] IUserDefinedVariableProvider         userDefinedVariableProvider,
			[NotNull] List<InjectionGroupingType>          injectionGroupingTypes)
		{
			// The types must be set before any choice is added, because
			// CreateDefaultEntityInjectionDependent iterates entity.InjectionGroupingTypes rather
			// than the parameter.
			var entity = new GroupingEntity
			             {
				             InjectionGroupingTypes = injectionGroupingTypes
			             };
			// Curve-level choices are added first, so they always occupy the first 10 positions of
			// GroupingChoices.
			CreateDefaultEntityInjectionIndependent(entity);
			CreateDefaultEntityInjectionDependent(userDefinedVariableProvider, entity);

			return entity;
		}

		/// <summary>
		/// IsIncluded is assigned explicitly after every CreateDefaultEntity call, so the included
		/// state here does not depend on what the model's default entity sets.
		/// </summary>
		private static void CreateDefaultEntityInjectionIndependent([NotNull] GroupingEntity entity)
		{
			var groupingChoiceEntity = AllCurvesGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = RunGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = AnalysisStepPurposeGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = AnalysisStepNameGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = TemperatureGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = CurveTypeGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = FlowCellGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			// Channel is the one curve-level choice set to included; every other curve-level
			// choice here gets false.
			groupingChoiceEntity = ChannelGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = true;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = CycleGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ImmobilizedLigandGroupingChoiceModel.CreateDefaultEntity();
			groupingChoiceEntity.IsIncluded = false;
			entity.GroupingChoices.Add(groupingChoiceEntity);
		}

		private static void CreateDefaultEntityInjectionDependent(
			[NotNull] IUserDefinedVariableProvider         userDefinedVariableProvider,
			[NotNull] GroupingEntity                       entity)
		{
			// The four helpers run in sequence for each type. Each type's block of 23 predefined
			// choices and its user-defined choices is therefore complete before the next type's
			// block starts.
			foreach (var injectionGroupingType in entity.InjectionGroupingTypes)
			{
				CreateDefaultEntityInjectionDependentPredefined1(entity, injectionGroupingType);
				CreateDefaultEntityInjectionDependentPredefined2(entity, injectionGroupingType);
				CreateDefaultEntityInjectionDependentPredefined3(entity, injectionGroupingType);
				CreateDefaultEntityInjectionDependentUserDefined(userDefinedVariableProvider, entity, injectionGroupingType);
			}
		}

		/// <summary>
		/// Each injection-dependent choice is created with false as its first argument and tagged
		/// with the current injection grouping type. Unlike the curve-level choices, no IsIncluded
		/// assignment follows, so the created entity is added as returned.
		/// </summary>
		private static void CreateDefaultEntityInjectionDependentPredefined1(GroupingEntity entity, InjectionGroupingType injectionGroupType)
		{
			var groupingChoiceEntity = SolutionAGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = SolutionBGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = SolutionGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ControlTypeGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ControlTypeAGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = AbaFlankingSolutionGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ConcentrationAGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ContactTimeAGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = MolecularWeightAGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ControlTypeBGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);
		}

		/// <summary>
		/// Second part of the predefined block. Its ten choices follow the ten from
		/// CreateDefaultEntityInjectionDependentPredefined1 within the same type's block.
		/// </summary>
		private static void CreateDefaultEntityInjectionDependentPredefined2(GroupingEntity entity, InjectionGroupingType injectionGroupType)
		{
			var groupingChoiceEntity = ConcentrationBGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ContactTimeBGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = MolecularWeightBGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ConcentrationGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = ContactTimeGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = AbaPreAnalyteContactTimeGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = FlowRateGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = MolecularWeightGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = DissociationTimeGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = LigandGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);
		}

		/// <summary>
		/// The last three predefined choices of each type's block come from here, before any
		/// user-defined ones.
		/// </summary>
		private static void CreateDefaultEntityInjectionDependentPredefined3(GroupingEntity entity, InjectionGroupingType injectionGroupType)
		{
			var groupingChoiceEntity = MixSolutionGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = MixFractionGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);

			groupingChoiceEntity = DilutionGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType);
			entity.GroupingChoices.Add(groupingChoiceEntity);
		}

		private static void CreateDefaultEntityInjectionDependentUserDefined(
			[NotNull] IUserDefinedVariableProvider         userDefinedVariableProvider,
			[NotNull] GroupingEntity                       entity,
			InjectionGroupingType                          injectionGroupType)
		{
			// The provider is queried again for every injection grouping type, so each type gets
			// one choice per key reported at that call. If no keys are reported, no user-defined
			// choices are added for that type.
			foreach (var userDefVarKey in userDefinedVariableProvider.AvailableUserDefinedVariableKeys())
			{
				var groupingChoiceEntity =
					UserDefinedVariableGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupType, userDefVarKey);
				entity.GroupingChoices.Add(groupingChoiceEntity);
			}
		}
	}
}
