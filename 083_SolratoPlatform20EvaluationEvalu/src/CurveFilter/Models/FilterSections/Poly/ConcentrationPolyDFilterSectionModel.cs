/*
 * Defines a filter section that groups curves by the concentration of the D component of the
 * injection at this section's type and index. The concentration unit provider is handed to the
 * base, and the key method asks it for the unit of each curve's run. The key pairs a one-element
 * concentration array with that unit. Curves without the injection get a missing-injection key.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.Poly
{
    public class ConcentrationPolyDFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public ConcentrationPolyDFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves, IConcentrationUnitProvider concentrationUnitProvider)
            : base(entity, curves, concentrationUnitProvider)
        {
            // The section title is derived from the ConcentrationPolyD enum value, not written as
            // a literal.
            string concentrationPolyDFilterSectionName = EnumDisplayNames.ToDisplayName(InjectVariableType.ConcentrationPolyD);
            DisplayName = CreateDisplayName(concentrationPolyDFilterSectionName);
        }

        public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.Poly;

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ConcentrationPolyD, injectionTypeAndIndex);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemConcentrationsKey.CreateMissingInjectionKey();
            }

            // If the injection model is not an IInjectionModelPoly, `as` gives null, and the
            // null-conditional below makes the concentration null instead of throwing.
            IInjectionModelPoly injectionModelPoly = curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelPoly;
            // The unit is looked up per curve by run id. Curves from different runs can therefore
            // carry different units in otherwise equal concentration keys.
            ConcentrationUnitDataModelType concentrationUnit = ConcentrationUnitProvider.GetConcentrationUnit(curve.CurveOrigin.RunId, InjectionDataModelType.Poly);
            // A single-element array holding D's concentration, which is null when the model is
            // not poly or has no value.
            float?[] concentrations = {injectionModelPoly?.D.Concentration};

            return new CurveFilterSectionItemConcentrationsKey(concentrations, concentrationUnit);
        }
    }
}
