/*
 * PLA model settings: a list of setting models that each hold their own results, the fit choices,
 * and a result and a setting column set. New models default to a common fit only, factor percent
 * potency and no normalization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    [DataContract]
    [KnownType(typeof (PlaResultColumnEntity))]
    [KnownType(typeof (PlaSettingsColumnEntity))]
    public class PlaModelEntity : CurveAnalysisModelEntity
    {
        public PlaModelEntity()
        {
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            // These defaults apply only when code builds a model. Data-contract deserialization
            // skips constructors, so a loaded model has the fit flags as stored, and any
            // collection missing from the stream stays null.
            IndividualFit = false;
            CommonFit = true;
            SettingModels = new List<PlaSettingsModelEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }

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
    }
}
