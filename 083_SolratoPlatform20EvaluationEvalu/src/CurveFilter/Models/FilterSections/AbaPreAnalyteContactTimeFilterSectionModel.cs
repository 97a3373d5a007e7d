/*
 * Filter section that groups curves by the pre-analyte contact time of one injection, chosen by an
 * injection type and index. It has the same shape as the flanking-solution section but produces
 * integer keys. A curve with no such injection gets the missing-injection key, an Aba injection
 * gives its contact time, and any other injection gives an integer key with no value.
 */
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class AbaPreAnalyteContactTimeFilterSectionModel : InjectionCurveFilterSectionModel
    {
        internal new const string Name = "Pre-analyte contact time";

        public AbaPreAnalyteContactTimeFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            DisplayName = CreateDisplayName(Name);
        }

        /// <summary>
        /// Creates the entity of this section type directly from the injection's entity, passing
        /// false, instead of going through CreateDefaultCurveFilterSectionEntity.
        /// </summary>
        public static new CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.AbaPreAnalyteContactTimeFilterSection, false, injectionTypeAndIndex.Entity);
        }

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return CurveFilterSectionItemIntegerKey.CreateMissingInjectionKey();
            }
            if (curve.Injections.GetInjectionModel(injectionTypeAndIndex) is IInjectionModelAba abaInjection)
            {
                return new CurveFilterSectionItemIntegerKey(abaInjection.AbaPreAnalyteContactTime);
            }
            // default(int?) is null, so a non-Aba injection gives a key with no value rather than
            // a key of zero.
            return new CurveFilterSectionItemIntegerKey(default(int?));
        }
    }
}
