/*
 * Pla curve-analysis model: a list of setting models, each holding its own results, two fit
 * switches, and column sets for results and settings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// These KnownType entries let the Pla result and settings column types be read back inside the
    /// column sets.
    /// </summary>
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
        /// New models default to a common fit and no individual fit; nothing ties the two flags, so
        /// both may be true or both false. A data-contract serializer skips this constructor, so a
        /// stored model lacking CommonFit reads back as false.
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
