/*
 * Builds a read-only preview section of the machine learning settings held in a template model.
 * When machine learning is off, the section has a single "No" row. When it is on, the section
 * lists the prediction model name and its version, and a negative version is shown as "Latest".
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public class MachineLearningSettingsPreviewViewModel : PropertyChangedNotifier
    {
        private readonly MachineLearningSettingsTemplateModel _model;
        private readonly string _predictionHeader;

        /// <summary>
        /// The header becomes the title of every section this instance creates.
        /// </summary>
        public MachineLearningSettingsPreviewViewModel(MachineLearningSettingsTemplateModel model, string predictionHeader)
        {
            _model = model;
            _predictionHeader = predictionHeader;
        }

        public PreviewSection CreateSection()
        {
            var section = new PreviewSection(_predictionHeader);

            if (!_model.UseMachineLearning)
            {
                section.Add(new PreviewRow("No"));
            }
            else
            {
                section.Add(new PreviewRow("Prediction model", _model.PredictionModelName));
                section.Add(new PreviewRow("Version", GetModelVersion(_model.ModelVersion)));
            }

            return section;
        }

        private static string GetModelVersion(int version)
        {
            // A negative version means the newest one, so -1 gives "Latest", while 0 gives "0" and
            // 3 gives "3".
            return version >= 0 ? version.ToString(CultureInfo.CurrentCulture) : "Latest";
        }
    }
}
