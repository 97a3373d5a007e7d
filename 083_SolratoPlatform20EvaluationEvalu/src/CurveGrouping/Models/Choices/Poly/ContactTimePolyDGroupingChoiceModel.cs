/*
 * Groups curves by the contact time of sub-injection D of a poly injection model, turned into a
 * string key. CreateDefaultEntity builds the Contact_D choice entity that the constructor takes
 * together with the assignable injections and the callback.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    public class ContactTimePolyDGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        public ContactTimePolyDGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
        }

        /// <summary>
        /// Must stay D so that it matches the D member read in GetGroupingKey.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.D;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            var entity = new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.Contact_D, injectionGroupingType);

            return entity;
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null) { throw new ArgumentNullException(nameof(curve)); }

            var injectionModel = GetInjectionModel(curve) as IInjectionModelPoly;
            // A present model passes its contact time as text, and any other curve passes null.
            // ConvertEmptyStrings settles the final key in both cases.
            if (injectionModel != null)
            {
                return ConvertEmptyStrings(injectionModel.D.ContactTime.ToString());
            }

            return ConvertEmptyStrings(null);
        }
    }
}
