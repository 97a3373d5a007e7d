/*
 * Table layout: an ordered list of column sources and a list of sort keys. Columns are typed as
 * the abstract CurveSourceEntity, and each concrete source type that may appear is listed as a
 * known type so DataContractSerializer writes and reads the real subtype.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table
{
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType(typeof(FormulaPointSourceEntity))]
    [KnownType(typeof(SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    public class ColumnsEntity
    {
        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }

        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }

        /// <summary>
        /// Both lists start empty here. DataContractSerializer skips constructors, though, so a
        /// deserialized instance holds whatever lists the data carried.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }
    }
}
