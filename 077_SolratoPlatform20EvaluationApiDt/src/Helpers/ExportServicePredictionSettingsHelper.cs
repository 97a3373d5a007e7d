/*
 * Turns the machine learning settings view model into export values: the prediction mode as enum
 * data, and the prediction model settings. The mode switch accepts only No and Yes and throws
 * otherwise. When the mode is No, no model settings object is produced.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using ApiDto = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using UseMachineLearningMode = Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel.UseMachineLearningMode;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServicePredictionSettingsHelper
    {
        /// <summary>
        /// Mode No becomes PredictionMode.None and Yes becomes UsePrediction, then the result is
        /// wrapped as enum data.
        /// </summary>
        public static EnumData GetPredictionModeEnumData(MachineLearningSettingsViewModel machineLearningSettingsViewModel)
        {
            return
                EnumDataConverter.ToEnumData(
                    MapMachineLearningModeToPredictionMode(machineLearningSettingsViewModel.MachineLearningMode));
        }

        /// <summary>
        /// Returns null when machine learning is off; callers must handle a missing settings
        /// object.
        /// </summary>
        public static ApiDto.PredictionModelSettings GetBinderPredictionModelSettings(MachineLearningSettingsViewModel machineLearningSettingsViewModel)
        {
            if (machineLearningSettingsViewModel.MachineLearningMode == Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel.UseMachineLearningMode.No)
            {
                return null;
            }
            return new ApiDto.PredictionModelSettings
            {
                PredictionModelName = machineLearningSettingsViewModel.PredictionModelName,
                PredictionModelVersion = machineLearningSettingsViewModel.ModelVersion.ToString(System.Globalization.CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Any mode other than No or Yes throws ArgumentOutOfRangeException rather than falling
        /// back to a default.
        /// </summary>
        private static ApiDto.PredictionMode MapMachineLearningModeToPredictionMode(UseMachineLearningMode useMachineLearningMode)
        {
            switch (useMachineLearningMode)
            {
                case UseMachineLearningMode.No:
                    return ApiDto.PredictionMode.None;
                case UseMachineLearningMode.Yes:
                    return ApiDto.PredictionMode.UsePrediction;
                default:
                    throw new System.ArgumentOutOfRangeException("useMachineLearningMode", useMachineLearningMode, null);
            }
        }
    }
}
