/*
 * Filter section that groups curves by the contact time of one injection that implements
 * IInjectionModelCommon, chosen by an injection type and index. Its display name comes from the
 * ContactTime enum display name, and it produces integer keys. Curves that lack the injection get
 * the integer missing-injection key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class ContactTimeFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public ContactTimeFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            string localName = EnumDisplayNames.ToDisplayName(InjectVariableType.ContactTime);
            DisplayName = CreateDisplayName(localName);
        }

        public new static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ContactTimeFilterSection, injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemIntegerKey.CreateMissingInjectionKey();
            }
            // An injection that does not implement IInjectionModelCommon makes the cast null, so
            // the key has no value instead of a contact time.
            var contactTime = (curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelCommon)?.ContactTime;
            return new CurveFilterSectionItemIntegerKey(contactTime);
        }
    }
}
