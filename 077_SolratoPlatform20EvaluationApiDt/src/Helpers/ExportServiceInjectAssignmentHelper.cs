/*
 * Exports the injections view model's selected variable source and selected response source as
 * strings, either one at a time or together as an injection assignment settings object.
 */
using ApiSettings = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceInjectAssignmentHelper
    {
        public static string GetUseVariableInformationFrom(InjectionsViewModel injectionsViewModel)
        {
            return injectionsViewModel.SelectedVariable.ToString();
        }
        public static string GetUseResponseValuesFrom(InjectionsViewModel injectionsViewModel)
        {
            return injectionsViewModel.SelectedResponse.ToString();
        }

        /// <summary>
        /// Both values are read from the view model at call time, so the result reflects the
        /// current selections.
        /// </summary>
        public static ApiSettings.InjectionAssignment GetInjectAssignmentSettings(InjectionsViewModel injectionsViewModel)
        {
            return new ApiSettings.InjectionAssignment
            {
                UseVariableInformationFrom = GetUseVariableInformationFrom(injectionsViewModel),
                UseResponseValuesFrom = GetUseResponseValuesFrom(injectionsViewModel)
            };
        }
    }
}
