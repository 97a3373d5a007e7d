/*
 * Defines table columns and their sort order. Columns holds abstract curve source entries. The
 * known type attributes list the concrete sources that the data contract serializer accepts there,
 * drawn from this table namespace and from the plot and sensorgram point source namespaces.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table
{
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType(typeof(InjectVariableSourceEntity))]
    [KnownType(typeof(ReportPointSourceEntity))]
    [KnownType(typeof(UserDefinedVariableSourceEntity))]
    [KnownType(typeof(Plot.CurvePointSource.BoundaryValuesSourceEntity))]
    [KnownType(typeof(Plot.CurvePointSource.FormulaPointSourceEntity))]
    [KnownType(typeof(Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(Plot.CurvePointSource.CurrentXValueSourceEntity))]
    public class ColumnsEntity
    {
        /// <summary>
        /// Both lists start empty for callers. Data contract deserialization does not run this
        /// constructor, so deserialized lists come only from the stream.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }

        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }

        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }
    }
}
