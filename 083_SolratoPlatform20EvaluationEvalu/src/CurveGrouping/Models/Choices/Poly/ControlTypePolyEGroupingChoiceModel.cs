/*
 * Groups curves by the control type of sub-injection E of a poly injection model, using the enum's
 * display name as the key. GetGroupingKey reads the value, the private ToDisplayName maps it
 * through EnumDisplayNames, and the result goes through ConvertEmptyStrings. CreateDefaultEntity
 * builds the Control_E choice entity that the constructor receives.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    public class ControlTypePolyEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ControlTypePolyEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Must stay E so that it matches the E member read in GetGroupingKey.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.E;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            var entity = new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.Control_E, injectionGroupingType);

            return entity;
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null) { throw new ArgumentNullException(nameof(curve)); }

            var injectionModel = GetInjectionModel(curve) as IInjectionModelPoly;
            
            // The null-conditional read yields null when the model is not poly. ToDisplayName then
            // returns null, and no enum lookup happens.
            return ConvertEmptyStrings(ToDisplayName(injectionModel?.E.ControlType));
        }

        /// <summary>
        /// Returns null for a missing control type instead of a display name, which leaves the
        /// empty case to ConvertEmptyStrings.
        /// </summary>
        private static string ToDisplayName(ControlDataModelType? controlType)
        {
            if (controlType.HasValue) { return EnumDisplayNames.ToDisplayName(controlType.Value); }
            else { return null; }
        }
    }
}
