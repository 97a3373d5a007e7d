/*
 * Data contract for the Pla model: a list of setting models that each own their results, flags for
 * individual and common fitting, and result and setting column sets, with KnownType admitting the
 * two Pla column classes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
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
        /// Defaults are both inherited flags false, common fit on and individual fit off; nothing
        /// stops both fit flags being true or both false.
        /// </summary>
        public PlaModelEntity()
        {
            IsLogarithmic = false;
            Normalize = false;
            IndividualFit = false;
            CommonFit = true;
            SettingModels = new List<PlaSettingsModelEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }        
    }
}
