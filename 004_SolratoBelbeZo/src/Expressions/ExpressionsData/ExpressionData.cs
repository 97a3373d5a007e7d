namespace Solrato.BelbeZo.Expressions.ExpressionsData
{
    /// <summary>
    /// It contains all the information of an math expression.
    /// </summary>
    public class ExpressionData : ExpressionBaseData
    {
        /// <summary>
        /// Set only by fitting; a value built by hand or loaded keeps whatever the source held.
        /// </summary>
        private double _Chi2;
        /// <summary>
        /// Zero means no iterations have been recorded on this object.
        /// </summary>
        private int _NoIterations;
        /// <summary>
        /// The quality of the fitted curve compared to input points.
        /// </summary>
        public double Chi2
        {
            get
            {
                return _Chi2;
            }
            set
            {
                _Chi2 = value;
            }
        }
        /// <summary>
        /// The number of iterations performed during fitting.
        /// </summary>
        public int NoIterations
        {
            get
            {
                return _NoIterations;
            }
            set
            {
                _NoIterations = value;
            }
        }
    }
}
