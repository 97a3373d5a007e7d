using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding
{
    /// <summary>
    /// Represents a blank definition from a curve.
    /// </summary>
    public class BlankDefinitionCurve : BlankDefinition
    {
        /// <summary>
        /// The curve model of the blank definition.
        /// </summary>
        public ICurveModel Curve { get; private set; }

        /// <summary>
        /// Marked as excluded through markers.
        /// </summary>
        public override bool IsExcluded
        {
            get
            {
                // Throws if called after Clear, because Curve is then null.
                return this.Curve.Markers.Excluded;
            }
        }

        public BlankDefinitionCurve(int run, int channel, int cycle, BlankDefinitionKey blankDefinitionKey, ICurveModel curve) : base(run, channel, cycle, blankDefinitionKey)
        {
            this.Curve = curve;
        }

        /// <summary>
        /// Sets the BlankDefinitionKey and the Curve to null.
        /// </summary>
        public override void Clear()
        {
            // Base runs first so both references are cleared.
            base.Clear();
            this.Curve = null;
        }
    }
}
