/*
 * Filter section that groups curves by the B-part contact time of one dual injection, chosen by an
 * injection type and index. It mirrors the A contact-time section but reads B and names itself
 * from ContactTimeB. Curves that lack the injection get the integer missing-injection key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ContactTimeBFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public ContactTimeBFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            string localName = EnumDisplayNames.ToDisplayName(InjectVariableType.ContactTimeB);
            DisplayName = CreateDisplayName(localName);
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ContactTimeBFilterSection, injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemIntegerKey.CreateMissingInjectionKey();
            }
            // A non-dual injection makes the conditional access null, giving a key with no value.
            // A dual injection whose B contact time is 120 gives the key 120.
            var contactTimeB = (curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelDual)?.B.ContactTime;
            return new CurveFilterSectionItemIntegerKey(contactTimeB);
        }
    }
}
