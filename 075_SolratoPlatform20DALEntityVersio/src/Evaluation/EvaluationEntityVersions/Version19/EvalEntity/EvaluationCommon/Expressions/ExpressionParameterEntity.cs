namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions
{
	/// <summary>
	/// One parameter of an expression with its fit setting, start value and error.
	/// </summary>
	public class ExpressionParameterEntity
	{
		/// <summary>
		/// The name of the parameter
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The value of the parameter (optional)
		/// </summary>
		public double Value { get; set; }

		/// <summary>
		/// Indicates if the parameter is fixed of fitted
		/// </summary>
		public ParameterFitTypeDal Fit { get; set; }

		/// <summary>
		/// Indicates if the parameter should only positive values
		/// </summary>
		public bool Positive { get; set; }

		/// <summary>
		/// The expression given as string that defines the startvalue
		/// </summary>
		public string StartValueExpression { get; set; }

		/// <summary>
		/// The startvalues
		/// </summary>
		public double StartValue { get; set; }

		/// <summary>
		/// The standard error
		/// </summary>
		public double StandardError { get; set; }


		/// <summary>
		/// Description of the expression parameter
        /// </summary>
		public string Description { get; set; }

        /// <summary>
        /// Used to keep track of the CurveIndex
        /// So that Correlation Values can be allocated correctly
        /// Currently applicable for Kinetics Affinity
        /// </summary>
        public int CurveIndex { get; set; }


        /// <summary>
        /// A matrix of Correlation values between different
        /// Expression Parameters in CurveIndex, from the point of view of the current ParameterEntity
        /// </summary>
        public ExpressionParameterNameValuePairEntity[][] CovariancesByCurve { get; set; }
    }

    /// <summary>
    /// Name/value pair; in CovariancesByCurve the first index selects the curve and the inner array
    /// holds one value per other parameter.
    /// </summary>
    public class ExpressionParameterNameValuePairEntity
    {
	    public string Name { get; set; }

	    public double Value { get; set; }
    }
}
