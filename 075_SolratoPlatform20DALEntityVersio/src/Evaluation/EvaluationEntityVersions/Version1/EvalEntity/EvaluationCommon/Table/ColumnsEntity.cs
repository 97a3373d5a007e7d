/*
 * Holds a serializable list of table columns, each described by a CurveSourceEntity subclass, so
 * one list can mix general, injection, report point, user-defined and the other listed source
 * kinds.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Columns is typed by the abstract base, so the data contract serializer can only write or
    /// read the concrete types named here; storing a source type that is absent from this list
    /// makes serialization of Columns fail.
    /// </summary>
    [DataContract]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity))]
    public class ColumnsEntity
    {
        /// <summary>
        /// Starts with an empty list so callers can add columns at once; the data contract
        /// serializer does not run this constructor, so after reading, Columns reflects the data
        /// alone.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
        }

        [DataMember]
        public List<CurveSourceEntity> Columns { get;  set; }
    }
}
