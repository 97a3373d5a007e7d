/*
 * Groups curves by the contact time of sub-injection B of their dual injection, with no unit
 * appended. A non-dual injection model raises an exception instead of giving an empty key. It
 * reports B as its named sub-injection and builds a default entity for the contact time B choice
 * type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class ContactTimeBGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ContactTimeBGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        public override NamedSubInjectionType NamedSubInjectionType
        {
            get
            {
                return NamedSubInjectionType.B;
            }
        }

        /// <summary>
        /// Creates the persisted entity for the contact time B choice with the caller's inclusion
        /// flag and injection grouping type.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.ContactTimeBGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            // A null result covers both a non-dual model and a null lookup, and both cases lead to
            // the exception below.
            IInjectionModelDual injectionModel = GetInjectionModel(curve) as IInjectionModelDual;
            if (injectionModel != null)
            {
                // The ToString result is passed through the base conversion like every other key
                // in this set of choices.
                return ConvertEmptyStrings(injectionModel.B.ContactTime.ToString());
            }

            // This differs from the control type choices, which return a converted null for a
            // non-dual model instead of throwing.
            throw new InvalidOperationException("Not handled injection grouping type.");
        }
    }
}
