namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Message that is shown for a report point 
    /// </summary>
    public enum ExpressionMessageDal
    {
        /// <summary>
        /// No fit was performed on the whole regression
        /// </summary>
        NoFitPerformed,

        /// <summary>
        /// Fit performed without issue
        /// </summary>
        FitSuccessful,

        /// <summary>
        /// There is a configuration issue which prevents the calculation. Someone was poking around with DAL or not 
        /// allowed fit values
        /// </summary>
        CalculationError,

        /// <summary>
        /// Message if there are too few unique data points left to perform a fit, e.g. two are required
        /// </summary>
        TwoUniqueValuesRequired,

        /// <summary>
        /// Message if there are too few unique data points left to perform a fit, e.g. three are required
        /// </summary>
        ThreeUniqueValuesRequired,

        /// <summary>
        /// Message if there are too few unique data points left to perform a fit, e.g. four are required
        /// </summary>
        FourUniqueValuesRequired,

        /// <summary>
        /// A generic message that is used if we don't have further information
        /// </summary>
        TooFewUniqueValues
    }

    /// <summary>
    /// Defines if a parameter is fixed or if it needs to be fitted.
    /// Note: These Settings need be equal to the settings in ModelDLL
    /// </summary>
    /// <remarks>!! IMPORTANT !! 
    /// DO NOT change the order of these settings due to backwards compatibility issues!</remarks>
    public enum ParameterFitTypeDal
    {
        ///<summary>Locally fitted parameter</summary>
        ///<remarks>!! DO NOT reorder these settings due to backwards compatibility issues!</remarks>
        FitLocal,
        ///<summary>Globally "fitted" parameter</summary>
        ///<remarks>!! DO NOT reorder these settings due to backwards compatibility issues!</remarks>
        FitGlobal,
        ///<summary>Constant parameter</summary>
        ///<remarks>!! DO NOT reorder these settings due to backwards compatibility issues!</remarks>
        Constant
    }
}
