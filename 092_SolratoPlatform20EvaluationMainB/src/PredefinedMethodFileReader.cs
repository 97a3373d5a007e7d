/*
 * Turns XML text into a predefined evaluation method file by passing it unchanged to
 * MainModel.OpenPredefinedEvaluationMethod.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models;

public class PredefinedMethodFileReader
{
    private readonly MainModel _model;

    public PredefinedMethodFileReader(MainModel model)
    {
        _model = model;
    }

    public PredefinedEvaluationMethodFile ReadMethodFromXml(string data)
    {
        var predefinedEvaluationMethodFile = _model.OpenPredefinedEvaluationMethod(data);
        return predefinedEvaluationMethodFile;
    }
}
