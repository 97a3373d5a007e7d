/*
 * Describes a table's columns and sort order for DataContract serialization. Columns holds column
 * sources typed as the abstract CurveSourceEntity. The KnownType attributes name the concrete
 * source types the serializer may find in these lists, and a source type it cannot resolve fails
 * to serialize. Each SortOrder entry pairs a source with an inversion flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table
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
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
    public class ColumnsEntity
    {
        /// <summary>
        /// Starts both lists empty rather than null, so new code can add to them at once.
        /// DataContractSerializer does not run this constructor, so a deserialized instance whose
        /// data lacks a member keeps null there.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }

        /// <summary>
        /// Elements are abstract-typed, so each concrete source type must be a known type for the
        /// list to round-trip.
        /// </summary>
        [DataMember]
        public List<CurveSourceEntity> Columns { get; set; }

        [DataMember]
        public List<SortOrderEntity> SortOrder { get; set; }        
    }
}
