/*
 * Data-contract PLA curve analysis model: a list of settings models, two fit mode flags, and
 * result and setting column sets. KnownType registers the PLA result and settings column classes
 * with the serializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{
    [DataContract]
    [KnownType(typeof(PlaResultColumnEntity))]
    [KnownType(typeof(PlaSettingsColumnEntity))]
    public class PlaModelEntity : CurveAnalysisModelEntity
    {
        [DataMember]
        public List<PlaSettingsModelEntity> SettingModels { get; set; }

        [DataMember]
        public bool IndividualFit { get; set; }
        [DataMember]
        public bool CommonFit { get; set; }

        [DataMember]
        public ColumnsEntity ResultColumns { get; set; }

        [DataMember]
        public ColumnsEntity SettingColumns { get; set; }

        /// <summary>
        /// Defaults to FactorPercent potency, no normalization, common fit on and individual fit
        /// off. The two flags are independent, so nothing here stops both being true or both false.
        /// All collections start empty.
        /// </summary>
        public PlaModelEntity()
        {
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            IndividualFit = false;
            CommonFit = true;
            SettingModels = new List<PlaSettingsModelEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }
    }
}
