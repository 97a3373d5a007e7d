/*
 * Pairs a curve with a fixed visibility flag. Instances come only from the two factories, which
 * set the flag to true or false. The pair exposes the curve through ICurveModelAsProperty, so the
 * generic OrderUniquely can sort it.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public sealed class CurveModelIsVisiblePair : ICurveModelAsProperty
    {
        public ICurveModel CurveModel { get; }
        public bool IsVisible { get; }

        /// <summary>
        /// Private so that callers must choose visible or hidden by name rather than by passing a
        /// raw boolean.
        /// </summary>
        private CurveModelIsVisiblePair(ICurveModel curveModel, bool isVisible)
        {
            CurveModel = curveModel;
            IsVisible = isVisible;
        }

        public static CurveModelIsVisiblePair CreateVisible(ICurveModel curveModel)
        {
            return new CurveModelIsVisiblePair(curveModel, true);
        }

        public static CurveModelIsVisiblePair CreateHidden(ICurveModel curveModel)
        {
            return new CurveModelIsVisiblePair(curveModel, false);
        }
    }
}
