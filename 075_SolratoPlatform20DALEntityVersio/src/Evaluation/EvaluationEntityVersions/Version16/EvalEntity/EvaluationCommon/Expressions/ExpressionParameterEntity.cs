namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Model for curve fit parameter.
    /// </summary>
    public class ExpressionParameterEntity
    {
        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the value of the parameter.
        /// </summary>
        public double Value { get; set; }
        
        /// <summary>
        /// Gets or sets a type that indicates if the parameter is used for fit or is fixed.
        /// </summary>
        public ParameterFitTypeDal Fit { get; set; }
        
        /// <summary>
        /// Gets or sets a boolean that indicates if parameter value has to be positive to give a valid fit result in 
        /// case of Savitzky-Golay fit only. A Savitzky-Golay fit becomes invalid if a parameter is required to be 
        /// positive and its value is calculated to be negative.
        /// </summary>
        public bool Positive { get; set; }
        
        /// <summary>
        /// Gets or sets the start value expression.
        /// </summary>
        public string StartValueExpression { get; set; }
        
        /// <summary>
        /// Gets or sets the start value for fit iterations.
        /// </summary>
        public double StartValue { get; set; }
        
        /// <summary>
        /// Gets or sets the standard error, the value displays the accuracy of the parameter.
        /// </summary>
        public double StandardError { get; set; }

        /// <summary>
        /// Gets or sets a description of the parameter.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the curve index of the parameter.
        /// </summary>
        public int CurveIndex { get; set; }

        /// <summary>
        /// Gets or sets the covariances of the parameters by curve. The list is NULL for parameters that have not been fitted 
        /// (the variance parameters). For fitted parameters, the list contains the covariances considering the curve’s parameters specifically 
        /// (not a shared parameter of all curves) and considering the parameter of all other global fits. Covariances with itself are 
        /// not displayed (no covariance parameters listed within the covariance array of a parameter).
        /// </summary>
        public ExpressionParameterNameValuePairEntity[][] CovariancesByCurve { get; set; }
    }
}
