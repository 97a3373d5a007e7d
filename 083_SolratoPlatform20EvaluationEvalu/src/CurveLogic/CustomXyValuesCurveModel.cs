/*
 * Decorates a curve and replaces only its XyValues. Every other member reads through to the
 * wrapped curve, so later changes to the wrapped curve still show up here. This lets alternative
 * point data stand in wherever an ICurveModel is expected.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    using Solrato.Platform20.Common.CurveMath;
    using DataModels;

    internal class CustomXyValuesCurveModel : IAlignableCurveModel, ICurveModel
    {
        private readonly ICurveModel _curveModel;

        public CustomXyValuesCurveModel(ICurveModel curveModel, XyValues xyValues)
        {
            _curveModel = curveModel;
            XyValues = xyValues;
        }

        public IKey CurveKey => _curveModel.CurveKey;
        public CurveOrigin CurveOrigin => _curveModel.CurveOrigin;
        public string FlowChannelAsString => _curveModel.FlowChannelAsString;
        public string RunNumberAsString => _curveModel.RunNumberAsString;
        public LigandModel LigandModel => _curveModel.LigandModel;
        public InjectionsModel Injections => _curveModel.Injections;
        public ReportPoints ReportPoints => _curveModel.ReportPoints;
        public Axis Axis => _curveModel.Axis;
        /// <summary>
        /// The only member that is not forwarded. It is fixed at construction.
        /// </summary>
        public XyValues XyValues { get; }
        public CycleEvents CycleEvents => _curveModel.CycleEvents;
    }
}
