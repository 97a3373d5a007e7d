namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    using EvaluationManagement.Expressions;
    using System.Collections.Generic;

    /// <summary>
    /// Standard curve model for Ec50 evaluation
    /// </summary>
    internal class Ec50StandardCurveModel : IEc50Evaluation
    {
        private readonly CurveAnalysisCurveModelBase _dataModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="Ec50StandardCurveModel"/> class.
        /// </summary>
        internal Ec50StandardCurveModel(CurveAnalysisCurveModelBase dataModel)
        {
            _dataModel = dataModel;
            // Data is normalized once in the constructor, before any evaluation reads it.
            _dataModel.NormalizeData();
        }

        /// <summary>
        /// Evaluates the specified curve.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <param name="x">The x.</param>
        /// <returns>List of double</returns>
        public IEnumerable<double> Evaluate(int curve, IEnumerable<double> x)
        {
            // The curve index is ignored because this model covers one data set.
            return _dataModel.EvaluateFourParameterModel(x);
        }

        /// <summary>
        /// Dummy function for prepare for evaluation / update functions.
        /// </summary>
        public void UpdateModel()
        {
        }

        /// <summary>
        /// Gets a value indicating whether [fit status].
        /// </summary>
        /// <value><c>true</c> if [fit status]; otherwise, <c>false</c>.</value>
        protected bool FitStatus
        {
            get { return this.FitExpressionMessage == ExpressionMessage.FitSuccessful; }
        }

        /// <summary>
        /// Returns parameter RHi
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter RHi as a double</returns>
        public double Rhi(int curve)
        {
            return _dataModel.Rhi;
        }

        /// <summary>
        /// Returns parameter RLo
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter RLo as a double</returns>
        public double Rlo(int curve)
        {
            return _dataModel.Rlo;
        }

        /// <summary>
        /// Returns parameter A2
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter A2 as a double</returns>
        public double A2(int curve)
        {
            return _dataModel.A2;
        }

        /// <summary>
        /// Returns parameter Chi2
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter Chi2 as a double</returns>
        public double Chi2(int curve)
        {
            return _dataModel.Chi2;
        }

        /// <summary>
        /// Returns parameter InfectionPointStandardError
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter InfectionPointStandardError as a double</returns>
        public double InfectionPointStandardError(int curve)
        {
            return _dataModel.InfectionPointStandardError;
        }

        /// <summary>
        /// Returns parameter A1
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>Parameter A1 as a double</returns>
        public double A1(int curve)
        {
            return _dataModel.A1;
        }

        /// <summary>
        /// Returns cross variance of Ec50 parameters
        /// </summary>
        /// <value>The cross variance of A1 for the two curves.</value>
        public double InfectionPointCrossVariance
        {
            // Separate standard fits share no covariance, so the cross term is always zero.
            get { return 0; }
        }

        /// <summary>
        /// Returns curve fitting based on a fixed slope or regular fit
        /// </summary>
        /// <value>Expression message containing information of successful/ successful with warning /  failed</value>
        public ExpressionMessage FitExpressionMessage
        {
            get { return _dataModel.FitExpressionMessage; }
        }

        /// <summary>
        /// Returns model name
        /// </summary>
        /// <value>4 param as a string</value>
        public string ModelUsed
        {
            get
            {
                if (!this.FitStatus)
                {
                    return "";
                }

                return "4 param";
            }
        }
    }
}
