/*
 * Defines a curve filter section that groups curves by the deposition volume of one
 * inject-and-elute injection, chosen by injection type and index, and it uses integer keys. The
 * constructor sets the display name from DepositionVolumeIaE, and CreateDefaultEntity hands the
 * section type to the base helper. The override maps each curve to an integer key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.InjectAndElute
{
    internal sealed class DepositionVolumeIaEFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public DepositionVolumeIaEFilterSectionModel(CurveFilterSectionEntity entity, 
            IEnumerable<ICurveModel> curves) : base(entity, curves)
        {
            var displayNameSection = EnumDisplayNames.ToDisplayName(InjectVariableType.DepositionVolumeIaE);
            DisplayName = CreateDisplayName(displayNameSection);
        }

        /// <summary>
        /// The property is static, so the interface type can be read without an instance. It
        /// matches the IInjectionModelInjectAndElute cast below.
        /// </summary>
        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.InjectAndElute;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.InjectAndElute_DepositionVolume,
                injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // An absent injection gets the integer missing-injection key, so both paths return the
            // same key type.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemIntegerKey.CreateMissingInjectionKey();
            }
            var injectionModel = curve.Injections.GetInjectionModel(injectionTypeAndIndex);
            // A model of another interface type casts to null, and the ?. below then gives a null
            // volume instead of an exception.
            var ciaE = injectionModel as IInjectionModelInjectAndElute;
            var depositionVolume = ciaE?.DepositionVolume;
            // The volume goes into the key unchanged, with no cast, unlike the contact time
            // section.
            return new CurveFilterSectionItemIntegerKey(depositionVolume);
        }
    }
}
