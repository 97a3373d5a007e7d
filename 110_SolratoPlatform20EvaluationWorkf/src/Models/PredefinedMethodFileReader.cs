/*
 * Reads a predefined evaluation method from XML text by calling
 * MainModel.OpenPredefinedEvaluationMethod, which passes the parsing on to the template data
 * manager.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class PredefinedMethodFileReader
    {
        private readonly MainModel _model;

        public PredefinedMethodFileReader(MainModel model)
        {
            _model = model;
        }

        public PredefinedEvaluationMethodFile ReadMethodFromXml(string data)
        {
            var file = _model.OpenPredefinedEvaluationMethod(data);
            return file;
        }
    }
}
