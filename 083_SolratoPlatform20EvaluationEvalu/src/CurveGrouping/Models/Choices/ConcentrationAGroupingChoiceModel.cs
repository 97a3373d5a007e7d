/*
 * Builds a curve's grouping key from the concentration of sub-injection A of its dual injection,
 * followed by the curve's concentration unit. The base class supplies the injection lookup and the
 * empty-value conversion. This class picks the A side, reports A as its named sub-injection, and
 * builds a default stored entity tagged with the concentration A choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ConcentrationAGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ConcentrationAGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Reports A so that checks such as the disabling determinator can compare it with the
        /// sub-injection of the assigned injection.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType
        {
            get
            {
                return NamedSubInjectionType.A;
            }
        }

        /// <summary>
        /// Creates the persisted entity for a new choice; the caller decides whether it starts
        /// included and which injection it reads.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ConcentrationAGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            string concentrationAStr = null;
            // The as-cast gives null when the injection model is not dual, which leads to the
            // empty-key branch instead of an exception.
            IInjectionModelDual retrievedInjectionModel = GetInjectionModel(curve) as IInjectionModelDual;

            if (retrievedInjectionModel != null)
            {
                concentrationAStr = retrievedInjectionModel.A.Concentration.ToString();
            }

            // Returns before the unit is appended, so a missing concentration never produces a key
            // made of only a space and a unit.
            if (string.IsNullOrEmpty(concentrationAStr))
            {
                return ConvertEmptyStrings(string.Empty);
            }

            // Example: a concentration printing as 10 with unit nM gives the key "10 nM"; the unit
            // keeps equal numbers in different units in separate groups.
            return concentrationAStr + " " + curve.ConcentrationUnitAsString;
        }
    }
}
