using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    // Contract: Being a Definition (not a Display) instance, it is safe to access the management layers
    // this performing this generation at will, including from background threads; in fact, this is the very
    // intention of the whole exercise.
    public interface IReportPointGenerator
    {
        /// <summary>
        /// Definitions used by Execute, which makes one result per report point from the injections
        /// and curve values.
        /// </summary>
        ReportPointDefinitionsModel ReportPointDefinitions { get; set; }
        /// <summary>
        /// Runs the report point definitions against one curve's xy values.
        /// </summary>
        List<ReportPointDataModel> Execute(IEnumerable<IInjectionModel> injectionModels, XyValues xyValues);
    }
}
