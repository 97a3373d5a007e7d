/*
 * Exposes one curve to the evaluation logic. It gives the key and origin, the flow channel and run
 * number as text, and the ligand and injection data. It also gives the concentration unit as both
 * text and enum, plus the report points, axis, XY values and markers.
 */
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public interface ICurveModel
    {
        IKey CurveKey { get; }
        CurveOrigin CurveOrigin { get; }
        string FlowChannelAsString { get; }
        string RunNumberAsString { get; }
        LigandModel LigandModel { get; }
        InjectionsModel Injections { get; }

        string ConcentrationUnitAsString { get; }
        ConcentrationUnitDataModelType ConcentrationUnit { get; }
        ReportPoints ReportPoints { get; }
        Axis Axis { get; }
        XyValues XyValues { get; }
        Markers Markers { get; }
    }
}
