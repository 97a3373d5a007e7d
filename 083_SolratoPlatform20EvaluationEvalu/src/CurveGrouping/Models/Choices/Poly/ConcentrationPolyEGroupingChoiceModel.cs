/*
 * Groups curves by the concentration of sub-injection E of a poly injection model. GetGroupingKey
 * reads that value and, when it is present, appends the unit display name for the curve's run and
 * injection type, so equal numbers in different units land in different groups.
 * CreateDefaultEntity builds the Conc_E choice entity that the constructor later receives with the
 * injections and callback.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices.Poly
{
    public class ConcentrationPolyEGroupingChoiceModel : InjectionGroupingChoiceModel
    {
        /// <summary>
        /// Read only in GetGroupingKey, and only after a non-empty concentration string has been
        /// found.
        /// </summary>
        private readonly IConcentrationUnitDisplayNameProvider _concentrationUnitDisplayNameProvider;

        public ConcentrationPolyEGroupingChoiceModel(InjectionGroupingChoiceEntity entity, IAssignableInjections assignableInjections, IConcentrationUnitDisplayNameProvider concentrationUnitDisplayNameProvider, IGroupingModelCallback groupingModelCallback)
            : base(entity, assignableInjections, groupingModelCallback)
        {
            _concentrationUnitDisplayNameProvider = concentrationUnitDisplayNameProvider;
        }

        /// <summary>
        /// Must stay E so that it matches the E member read in GetGroupingKey.
        /// </summary>
        public override NamedSubInjectionType NamedSubInjectionType => NamedSubInjectionType.E;

        public static InjectionGroupingChoiceEntity CreateDefaultEntity(bool isIncluded, InjectionGroupingType injectionGroupingType)
        {
            var entity = new InjectionGroupingChoiceEntity(isIncluded, GroupingChoiceType.Conc_E, injectionGroupingType);

            return entity;
        }

        public override string GetGroupingKey(ICurveModel curve)
        {
            if (curve == null) { throw new ArgumentNullException(nameof(curve)); }

            string groupingKey = null;

            var injectionModel = GetInjectionModel(curve);
            // A model that is not a poly injection leaves groupingKey null, and the check below
            // treats that the same as an empty concentration string.
            if (injectionModel is IInjectionModelPoly injectionModelPoly)
            {
                groupingKey = injectionModelPoly.E.Concentration.ToString();
            }

            if (string.IsNullOrEmpty(groupingKey))
            {
                return ConvertEmptyStrings(string.Empty);
            }

            // Reached only for poly models, so injectionModel is not null here. For a
            // concentration that prints as 2.5 and a unit name of nM, the key is "2.5 nM".
            var concentrationUnit = _concentrationUnitDisplayNameProvider.GetConcentrationUnitDisplayName(curve.CurveOrigin.RunId, injectionModel.InjectionType);

            return groupingKey + " " + concentrationUnit;
        }
    }
}
