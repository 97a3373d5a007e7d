/*
 * Declares the two data operations the report point editor model needs: listing available
 * injection type choices and rebuilding all report points.
 */
namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models
{
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

    public interface IReportPointDefinitionsEditorDataProvider
    {
        IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> CreateAvailableInjectionTypesAndSubInjections();
        void RecreateAllReportPoints();
    }
}
