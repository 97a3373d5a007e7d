/*
 * Groups curves by the dilution of the injection that the base class resolves for a curve,
 * formatted with the current culture. It does not override the named sub-injection and builds a
 * default entity for the dilution choice type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;
using System.Globalization;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices
{
    public class DilutionGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public DilutionGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Creates the persisted entity for the dilution choice with the caller's inclusion flag
        /// and injection grouping type.
        /// </summary>
        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            return new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.DilutionGroupingChoice, injectionGroupingType);
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            // A missing dilution reaches the conversion as null. Current-culture formatting means
            // the same value can show as 0.5 or 0,5, depending on the user's settings.
            return ConvertEmptyStrings(GetInjectionModel(curve).Dilution?.ToString(CultureInfo.CurrentCulture));
        }
    }
}
