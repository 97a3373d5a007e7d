/*
 * Data-contract EC50 curve analysis model holding result groups plus result and setting column
 * sets. Its KnownType entries register the EC50 result and setting column classes with the
 * serializer.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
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
        /// Sets relative potency to FactorPercent and no normalization, and creates an empty group
        /// list and empty column sets. A serializer that skips constructors leaves these unset.
        /// </summary>
        public Ec50ModelEntity()
        {
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            Groups = new List<Ec50GroupEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }
    }
}
