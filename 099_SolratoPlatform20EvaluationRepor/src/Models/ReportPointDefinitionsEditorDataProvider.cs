/*
 * Adapts an EvaluationData instance to the editor's data provider interface by forwarding both
 * calls to it unchanged, so the editor model can be built and tested against the interface alone.
 */
namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    using System.Collections.Generic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

    public class ReportPointDefinitionsEditorDataProvider : IReportPointDefinitionsEditorDataProvider
    {
        /// <summary>
        /// Target of every forwarded call; the constructor stores it as given with no null check,
        /// so a null value fails only when a method is first called.
        /// </summary>
        private readonly EvaluationData _evaluationData;

        public ReportPointDefinitionsEditorDataProvider(EvaluationData evaluationData)
        {
           _evaluationData = evaluationData;
        }

        public IEnumerable<InjectionTypeAndSubInjectionAndDissociationModel> CreateAvailableInjectionTypesAndSubInjections()
        {
            return _evaluationData.CreateAvailableInjectionTypesAndSubInjections();
        }

        public void RecreateAllReportPoints()
        {
            _evaluationData.RecreateAllReportPoints();
        }
    }
}
