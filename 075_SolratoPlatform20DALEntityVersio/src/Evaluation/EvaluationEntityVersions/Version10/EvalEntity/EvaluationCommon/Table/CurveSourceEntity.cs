/*
 * Abstract base and four kinds of table column source: a general variable, a variable of a given
 * injection, a report point with a response type, and a user-defined variable tied to an injection
 * with its name and numeric flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table
{
    public abstract class CurveSourceEntity
    {
        protected CurveSourceEntity()
        { }
    }


    public class GeneralVariableSourceEntity : CurveSourceEntity
    {
        public GeneralVariableTypeDal VariableType { get; set; }
    }


    /// <summary>
    /// Names one injection by type and index and chooses, through InjectVariable, which of its
    /// variables the column reads.
    /// </summary>
    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity Inject { get; set; }
        public InjectVariableTypeDal InjectVariable { get; set; }
    }


    /// <summary>
    /// Picks a report point through its key, which holds the sub-injection and report point type,
    /// and pairs it with a response type.
    /// </summary>
    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public ReportPointKeyEntity ReportPointKey { get; set; }
        public ResponseTypeDal ResponseType { get; set; }
    }


    /// <summary>
    /// Ties a user-defined variable, given by Name, to an injection type and index, and flags
    /// whether the variable is numeric.
    /// </summary>
    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }
    }
}
