namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Fit model fit option.
    /// </summary>
    public class FitModelFitOption
    {
        /// <summary>
        /// Creates a new instance of <see cref="FitModelFitOption" />.
        /// </summary>
        /// <param name="featureValue">Fit model fit option feature value in the feature profile.</param>
        /// <param name="fitModelIdentifier">Logical unique identifier for the fit model.</param>
        /// <param name="parameter">Parameter in fit model.</param>
        /// <param name="fitOption">Fit option template for the parameter.</param>
        public FitModelFitOption(FitModelFitOptionFeatureValue featureValue, string fitModelIdentifier, string parameter, string fitOption) :
            this(featureValue, fitModelIdentifier, parameter, fitOption, null)
        { }

        /// <summary>
        /// Creates a new instance of <see cref="FitModelFitOption" />.
        /// </summary>
        /// <param name="featureValue">Fit model fit option feature value.</param>
        /// <param name="fitModelIdentifier">Logical unique identifier for the fit model.</param>
        /// <param name="parameter">Parameter in fit model.</param>
        /// <param name="fitOption">Fit option template for the parameter.</param>
        /// <param name="startValueExpression">Start value expression for the parameter.</param>
        public FitModelFitOption(FitModelFitOptionFeatureValue featureValue, string fitModelIdentifier, string parameter, string fitOption, string startValueExpression)
        {
            // Values are stored as given, without checks. Identifier, parameter and fit option
            // must be non-null, since matching calls Equals on each of them, an ordinal,
            // case-sensitive comparison. A null start value expression is allowed.
            FitModelFitOptionFeatureValue = featureValue;
            FitModelIdentifier = fitModelIdentifier;
            Parameter = parameter;
            FitOption = fitOption;
            StartValueExpression = startValueExpression;
        }

        /// <summary>
        /// Fit model fit option feature value for the <see cref="FitModelFitOption" />.
        /// </summary>
        public FitModelFitOptionFeatureValue FitModelFitOptionFeatureValue { get; }

        /// <summary>
        /// Logical unique identifier for the fit model.
        /// </summary>
        public string FitModelIdentifier { get; }

        /// <summary>
        /// Parameter in fit model.
        /// </summary>
        public string Parameter { get; }

        /// <summary>
        /// Fit option template for the parameter.
        /// </summary>
        public string FitOption { get; }

        /// <summary>
        /// Start value expression. This expression is optional.
        /// </summary>
        public string StartValueExpression { get; }

        /// <summary>
        /// Null and empty count alike as no expression, so an option built with an empty string
        /// matches any start value.
        /// </summary>
        private bool StartValueExpressionExists => !string.IsNullOrEmpty(StartValueExpression);

        /// <summary>
        ///  Checks whether the given model, parameter and fit option matches with the
        /// model, in <see cref="FitModelFitOption" />.
        /// </summary>
        /// <param name="fitModelIdentifier">Logical unique identifier for the fit model.</param>
        /// <param name="parameter">Parameter in fit model.</param>
        /// <param name="fitOption">Fit option template for the parameter.</param>
        /// <param name="startValueExpression">Start value expression for the parameter.</param>
        /// <returns>Trues for matching otherwise false.</returns>
        public bool IsMatchingModelParameters(string fitModelIdentifier, string parameter, string fitOption, string startValueExpression) =>
            FitModelIdentifier.Equals(fitModelIdentifier) &&
            Parameter.Equals(parameter) &&
            FitOption.Equals(fitOption) &&
            IsMatchingStartValueExpression(startValueExpression);

        /// <summary>
        /// Without a stored expression any argument matches, null included. With one, only an exact
        /// ordinal, case-sensitive match passes: stored "2*x" matches "2*x" but not "2*X", " 2*x"
        /// or null.
        /// </summary>
        private bool IsMatchingStartValueExpression(string startValueExpression) => !StartValueExpressionExists || string.Equals(startValueExpression, StartValueExpression, System.StringComparison.Ordinal);
    }
}
