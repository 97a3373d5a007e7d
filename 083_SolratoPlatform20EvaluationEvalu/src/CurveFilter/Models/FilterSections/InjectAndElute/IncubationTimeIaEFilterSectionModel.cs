/*
 * Curve filter section for inject-and-elute injections that keys each curve by the incubation time
 * of its injection at a given injection type and index, using integer keys. The constructor builds
 * the display name from the incubation time variable's display text. The static
 * InjectionInterfaceType ties the section to inject-and-elute injections. CreateDefaultEntity
 * delegates to the inherited default-entity helper with this section type.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.InjectAndElute
{
    internal sealed class IncubationTimeIaEFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public IncubationTimeIaEFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            string injectVariableName = EnumDisplayNames.ToDisplayName(InjectVariableType.IncubationTimeIaE);

            DisplayName = CreateDisplayName(injectVariableName);
        }

        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.InjectAndElute;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Unlike building the entity directly, this goes through the inherited helper, which
            // receives the section type and the injection.
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.IncubationTimeIaEFilterSection,
                injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                // A curve without an injection at this type and index gets the integer
                // missing-injection key, not a null time.
                return CurveFilterSectionItemIntegerKey.CreateMissingInjectionKey();
            }

            // When the model is not inject-and-elute, the ?. chain gives null, and the cast to
            // int? passes that null into the key.
            return new CurveFilterSectionItemIntegerKey(
                (int?)(curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelInjectAndElute)
                ?.IncubationTime);
        }
    }
}
