/*
 * Turns a stored grouping-choice entity into its matching grouping-choice model by switching on
 * the entity's GroupingChoiceType. Creation runs in two stages. First, choice types that need no
 * injection data are built from the entity and the callback alone. Only when that stage returns
 * null is the entity cast to InjectionGroupingChoiceEntity and handed, with the assignable
 * injections, to a second switch. Each model produced receives the callback instance the caller
 * supplied, and a type known to neither switch ends in ArgumentOutOfRangeException.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
	internal static class GroupingChoiceModelFactory
	{
		/// <summary>
		/// The entity must be non-null, since its GroupingChoiceType is read at once.
		/// assignableInjections is read only when the type falls through to the injection-dependent
		/// stage, so for a type such as ChannelGroupingChoice it is never used.
		/// </summary>
		internal static GroupingChoiceModel CreateGroupingChoice(GroupingChoiceEntity entity, IAssignableInjections assignableInjections,
		                                                         IGroupingModelCallback groupingModelCallback)
		{
			// The order of the two calls matters because the cast happens only on the first
			// stage's null result. An entity whose type is not handled by the first switch but
			// which is not an InjectionGroupingChoiceEntity fails here with InvalidCastException
			// before the second switch runs. An unknown type that does pass the cast reaches the
			// default case of the second switch and throws there.
			return (CreateGroupingChoiceInjectionIndependent(entity, groupingModelCallback)
			        ?? (CreateGroupingChoiceInjectionDependent((InjectionGroupingChoiceEntity) entity, assignableInjections, groupingModelCallback)));
		}

		/// <summary>
		/// Handles the choice types that need only the entity and the callback. For any other type
		/// it returns null instead of throwing, and CreateGroupingChoice takes that null as the
		/// signal to try the injection-dependent stage.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance",
		                                                 "CA1800:DoNotCastUnnecessarily",
		                                                 Justification = "The performance hit is acceptable since the code is called only at creation.")]
		[CanBeNull]
		private static GroupingChoiceModel CreateGroupingChoiceInjectionIndependent(GroupingChoiceEntity entity, IGroupingModelCallback groupingModelCallback)
		{
			switch (entity.GroupingChoiceType)
			{
				case GroupingChoiceType.AllCurvesGroupingChoice:
					return new AllCurvesGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.RunGroupingChoice:
					return new RunGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.AnalysisStepPurposeGroupingChoice:
					return new AnalysisStepPurposeGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.AnalysisStepNameGroupingChoice:
					return new AnalysisStepNameGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.TemperatureGroupingChoice:
					return new TemperatureGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.ChannelGroupingChoice:
					return new ChannelGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.CurveTypeGroupingChoice:
					return new CurveTypeGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.FlowCellGroupingChoice:
					return new FlowCellGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.CycleGroupingChoice:
					return new CycleGroupingChoiceModel(entity, groupingModelCallback);

				case GroupingChoiceType.ImmobilizedLigandGroupingChoice:
					return new ImmobilizedLigandGroupingChoiceModel(entity, groupingModelCallback);

				// This null covers every injection-dependent type as well as unknown values, so
				// this case must not throw, or injection-dependent choices could never be created.
				default:
					return null;
			}
		}

		/// <summary>
		/// Each model built here gets the cast entity plus assignableInjections. Unlike the first
		/// stage, falling through to the default case is a hard failure.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
		                                                 Justification = "Not desired to split the switch statement logic into separate methods.")]
		private static GroupingChoiceModel CreateGroupingChoiceInjectionDependent(
			[NotNull] InjectionGroupingChoiceEntity      entity,
			[NotNull] IAssignableInjections              assignableInjections,
			[NotNull] IGroupingModelCallback             groupingModelCallback)
		{
			switch (entity.GroupingChoiceType)
			{
				case GroupingChoiceType.SolutionGroupingChoice:
					return new SolutionGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.MixSolutionGroupingChoice:
					return new MixSolutionGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.MixFractionGroupingChoice:
					return new MixFractionGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.DilutionGroupingChoice:
					return new DilutionGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ConcentrationGroupingChoice:
					return new ConcentrationGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ContactTimeGroupingChoice:
					return new ContactTimeGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.DissociationTimeGroupingChoice:
					return new DissociationTimeGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.FlowRateGroupingChoice:
					return new FlowRateGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.MolecularWeightGroupingChoice:
					return new MolecularWeightGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.LigandGroupingChoice:
					return new LigandGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ControlTypeGroupingChoice:
					return new ControlTypeGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.AbaFlankingSolutionGroupingChoice:
					return new AbaFlankingSolutionGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.AbaPreAnalyteContactTimeGroupingChoice:
					return new AbaPreAnalyteContactTimeGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				// The A and B variants below are separate enum values with separate model classes.
				// A new injection-dependent type needs a case here, or CreateGroupingChoice throws
				// for it.
				case GroupingChoiceType.UserDefinedVariableGroupingChoice:
					return new UserDefinedVariableGroupingChoiceModel(entity,
					                                                  assignableInjections,
					                                                  groupingModelCallback);
				case GroupingChoiceType.SolutionAGroupingChoice:
					return new SolutionAGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ConcentrationAGroupingChoice:
					return new ConcentrationAGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.MolecularWeightAGroupingChoice:
					return new MolecularWeightAGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ContactTimeAGroupingChoice:
					return new ContactTimeAGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ControlTypeAGroupingChoice:
					return new ControlTypeAGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ControlTypeBGroupingChoice:
					return new ControlTypeBGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ContactTimeBGroupingChoice:
					return new ContactTimeBGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.SolutionBGroupingChoice:
					return new SolutionBGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.ConcentrationBGroupingChoice:
					return new ConcentrationBGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				case GroupingChoiceType.MolecularWeightBGroupingChoice:
					return new MolecularWeightBGroupingChoiceModel(entity, assignableInjections, groupingModelCallback);

				// The exception names the entity parameter, not the type value. Because the first
				// stage has already handled its own types, reaching this case means the value is
				// in neither switch.
				default:
					throw new ArgumentOutOfRangeException(nameof(entity));
			}
		}
	}
}
