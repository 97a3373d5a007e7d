/*
 * Data contract for the Ec50 model: named result groups plus a result column set and a setting
 * column set. KnownType admits the two Ec50 column classes, so the serializer accepts them
 * wherever a base-typed member holds one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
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
        /// Clears both inherited flags and creates an empty group list and empty column sets, so a
        /// new model has nothing null to guard against.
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
