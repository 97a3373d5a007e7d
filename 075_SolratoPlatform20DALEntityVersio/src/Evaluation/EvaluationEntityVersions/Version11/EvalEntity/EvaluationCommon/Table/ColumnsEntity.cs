/*
 * Serializable table description holding a list of source columns and a list of sort entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Columns is declared as a list of the abstract CurveSourceEntity, so each concrete source
    /// type stored there must be listed here for DataContractSerializer to accept it. A new source
    /// type must be added to this list too.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GeneralVariableSourceEntity))]
    [KnownType (typeof (InjectVariableSourceEntity))]
    [KnownType (typeof (ReportPointSourceEntity))]
    [KnownType (typeof (UserDefinedVariableSourceEntity))]
    [KnownType(typeof(BoundaryValuesSourceEntity))]
    [KnownType (typeof (FormulaPointSourceEntity))]
    [KnownType (typeof (SubtractedCurvesPointSourceEntity))]
    [KnownType(typeof(CurrentXValueSourceEntity))]
    [KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
    [KnownType(typeof(ConcentrationColumnSourceEntity))]
    public class ColumnsEntity
    {
        /// <summary>
        /// Starts both lists empty for instances built in code; DataContractSerializer skips
        /// constructors, so deserialized lists come only from the data.
        /// </summary>
        public ColumnsEntity()
        {
            Columns = new List<CurveSourceEntity>();
            SortOrder = new List<SortOrderEntity>();
        }
        [DataMember]
        public List<CurveSourceEntity> Columns { get;set; }
      
        [DataMember]
        public List<SortOrderEntity> SortOrder { get;set; }       
    }
}
