/*
 * EC50 model settings: groups of results plus a result column set and a setting column set. The
 * constructor gives a new model factor percent potency, no normalization and empty collections.
 * Data-contract deserialization does not run constructors, so after a load these members hold only
 * what was stored, and any member absent from the stream is null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// The EC50 column types are listed so the serializer accepts them wherever the stream carries
    /// them in place of a declared base type.
    /// </summary>
    [DataContract]
    [KnownType(typeof (Ec50ResultColumnEntity))]
    [KnownType(typeof (Ec50SettingColumnEntity))]
    public class Ec50ModelEntity : CurveAnalysisModelEntity
    {
        public Ec50ModelEntity()
        {
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            Groups = new List<Ec50GroupEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }

        [DataMember]
        public List<Ec50GroupEntity> Groups { get; set; }
        [DataMember]
        public ColumnsEntity ResultColumns { get; set; }
        [DataMember]
        public ColumnsEntity SettingColumns { get; set; }
    }
}
