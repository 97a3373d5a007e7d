/*
 * Defines a curve filter section that groups curves by the contact time of one inject-and-elute
 * injection, chosen by injection type and index, and it uses integer keys. The constructor sets
 * the display name, and CreateDefaultEntity hands the section type to the base helper. The
 * override turns each curve into an integer key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.InjectAndElute
{
    internal sealed class ContactTimeIaEFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public ContactTimeIaEFilterSectionModel(CurveFilterSectionEntity entity, 
            IEnumerable<ICurveModel> curves) : base(entity, curves)
        {
            var displayNameSection = EnumDisplayNames.ToDisplayName(InjectVariableType.ContactTime);
            DisplayName = CreateDisplayName(displayNameSection);
        }
        
        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.InjectAndElute;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Unlike the string sections, this one builds its default entity through the base
            // helper and passes the whole injectionTypeAndIndex.
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.InjectAndElute_ContactTime, injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
            InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // A curve with no injection at this type and index gets the integer missing-injection
            // key, which is separate from a key whose value is null.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemIntegerKey.CreateMissingInjectionKey();
            }
            var injectionModel = curve.Injections.GetInjectionModel(injectionTypeAndIndex);
            // If the injection has another interface type, the as cast gives null, and the ?.
            // below carries that null into the key without throwing.
            var ciaE = injectionModel as IInjectionModelInjectAndElute;
            var contactTime = ciaE?.ContactTime;
            // The explicit cast turns a contact time that is present into int, and null stays
            // null, so the key always gets an int?.
            return new CurveFilterSectionItemIntegerKey(contactTime == null ? (int?) null : (int) contactTime);
        }
    }
}
