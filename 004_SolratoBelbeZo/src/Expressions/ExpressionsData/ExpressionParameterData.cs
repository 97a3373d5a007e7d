namespace Solrato.BelbeZo.Expressions.ExpressionsData
{
    /// <summary>
    /// It contains the parameters used by each math expression (e.g. This applies for the yAx+b external expression).
    /// </summary>
    public class ExpressionParameterData
    {
        private string _Name;
        private double _Value;
        /// <summary>
        /// Says whether the parameter is fitted or held at its value during fitting.
        /// </summary>
        private ParameterFitType _Fit;
        /// <summary>
        /// Constructors here pass true only for A1 of the logistic curve, the parameter that
        /// divides x.
        /// </summary>
        private bool _Positive;
        /// <summary>
        /// Text evaluated to a starting guess, such as "XMedian" or
        /// "(YAtXMax-YAtXMin)/(XMax-XMin)", rather than a number.
        /// </summary>
        private string _StartValueExpression;
        private double _StartValue;
        private double _StandardError;
        private string _Description;
        private object _Tag;
        /// <summary>
        /// The name of the external expression parameter.
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        /// <summary>
        /// The value of the external expression parameter.
        /// </summary>
        public double Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }
        /// <summary>
        /// If the external expression parameter is fitted.
        /// </summary>
        public ParameterFitType Fit
        {
            get
            {
                return _Fit;
            }
            set
            {
                _Fit = value;
            }
        }
        /// <summary>
        /// If the external expression parameter is positive.
        /// </summary>
        public bool Positive
        {
            get
            {
                return _Positive;
            }
            set
            {
                _Positive = value;
            }
        }
        /// <summary>
        /// The starting value of the parameter.
        /// </summary>
        public string StartValueExpression
        {
            get
            {
                return _StartValueExpression;
            }
            set
            {
                _StartValueExpression = value;
            }
        }

        /// <summary>
        /// The numeric starting value, kept apart from the expression text above.
        /// </summary>
        public double StartValue
        {
            get
            {
                return _StartValue;
            }
            set
            {
                _StartValue = value;
            }
        }
        /// <summary>
        /// The standard error of the external expression parameter.
        /// </summary>
        public double StandardError
        {
            get
            {
                return _StandardError;
            }
            set
            {
                _StandardError = value;
            }
        }
        /// <summary>
        /// A description which tells what this parameter means.
        /// </summary>
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }
        // The tag holds extra storage for the parameter.
        public object Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                _Tag = value;
            }
        }
    }
}
