/*
 * Defines a filter section that groups curves by the contact time of the B component of the
 * injection at this section's type and index, keyed as a nullable integer. Unlike the
 * concentration sections, it needs no unit provider, so the base is built from the entity and
 * curves alone. Curves without the injection get a missing-injection key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.Poly
{
    public class ContactTimePolyBFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public ContactTimePolyBFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            // The title comes from the ContactTimePolyB enum value, even though the local variable
            // is named concentrationPolyBFilterSectionName.
            string concentrationPolyBFilterSectionName = EnumDisplayNames.ToDisplayName(InjectVariableType.ContactTimePolyB);
            DisplayName = CreateDisplayName(concentrationPolyBFilterSectionName);
        }

        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.Poly;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ContactTimePolyB, injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemIntegerKey.CreateMissingInjectionKey();
            }

            // A model that is not an IInjectionModelPoly becomes null here, so the contact time
            // below is null rather than an exception.
            IInjectionModelPoly injectionModelPoly = curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelPoly;
            // Null when the model is not poly or B has no contact time; the integer key accepts
            // null.
            int? contactTime = injectionModelPoly?.B.ContactTime;

            return new CurveFilterSectionItemIntegerKey(contactTime);
        }
    }
}
