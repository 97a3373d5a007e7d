/*
 * Ec50 curve-analysis model: named result groups plus two column sets, one for results and one for
 * settings, each a ColumnsEntity.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// These KnownType entries let the Ec50 result and setting column types be read back inside the
    /// column sets.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Ec50ResultColumnEntity))]
    [KnownType(typeof(Ec50SettingColumnEntity))]
    public class Ec50ModelEntity : CurveAnalysisModelEntity
    {
        [DataMember]
        public List<Ec50GroupEntity> Groups { get; set; }

        [DataMember]
        public ColumnsEntity ResultColumns { get; set; }

        [DataMember]
        public ColumnsEntity SettingColumns { get; set; }

        /// <summary>
        /// A data-contract serializer creates instances without calling this constructor, so stored
        /// data that lacks a member yields null or false rather than these values.
        /// </summary>
        public Ec50ModelEntity()
        {
            IsLogarithmic = false;
            Normalize = false;
            Groups = new List<Ec50GroupEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }
    }
}
