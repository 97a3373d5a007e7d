using System.Linq;

namespace Solrato.BelbeZo.ModelFit
{
    /// <summary>
    /// This class holds access to information about a parameter
    /// </summary>
    public class FitCurveParameter
    {
        double _value;

        double _relativeChange;
        private string _Name;
        private double _StartValue;
        private double _StandardError;
        /// <summary>
        /// The current value starts equal to the start value, and the relative change starts at
        /// zero.
        /// </summary>
        public FitCurveParameter(string name, double startValue)
        {
            this._Name = name;
            this._StartValue = startValue;
            this._value = this.StartValue;
        }

        /// <summary>
        /// StandardError is set through its property, while the other values are written straight
        /// to the fields. This keeps the Value setter from recomputing the relative change on load.
        /// </summary>
        internal FitCurveParameter(ModelFitData.FitCurveParameterData fitCurveParameterData)
        {
            _value          = fitCurveParameterData.Value;
            _relativeChange = fitCurveParameterData.RelativeChange;
            _Name           = fitCurveParameterData.Name;
            _StartValue     = fitCurveParameterData.StartValue;
            StandardError   = fitCurveParameterData.StandardError;

            // The nested covariance arrays are copied into new pairs, so this parameter shares no
            // arrays with the contract.
            CovariancesByCurve = fitCurveParameterData.CovariancesByCurve?
                                 .Select(
                                     a => a.Select(b => new ParameterNameValuePair(b.Name, b.Value)).ToArray())
                                 .ToArray();
        }
        #region public properties
        /// <summary>
        /// Gets the parameters name
        /// </summary>
        public string Name
        {
            get { return this._Name; }
        }

        /// <summary>
        /// Gets the parameters start value
        /// </summary>
        internal double StartValue
        {
            get { return this._StartValue; }
        }

        /// <summary>
        /// Gets or sets the parameter value.
        /// <para>
        /// The value is the current value of the paramter. When created it is
        /// set to the parameters start value.
        /// </para>
        /// </summary>
        public double Value
        {
            get { return this._value; }
            set
            {
                // When the previous value is zero, a relative change cannot be divided out, so it
                // is reported as 0.
                if (System.Math.Abs(this._value) < double.Epsilon)
                {
                    this._relativeChange = 0;
                }
                else
                {
                    // The change is measured against the previous value and is replaced on every
                    // set. For example, going from 2 to 3 gives (3 - 2) / 2 = 0.5, and going from
                    // 2 to 1 gives -0.5.
                    this._relativeChange = (value - this._value) / this._value;
                }
                // The value has to be stored after the change is computed, because the computation
                // reads the old value.
                this._value = value;
            }
        }

        /// <summary>
        /// Standard error: Estimated standard deviation of the parameter, based on the fit and the parameter
        /// uncertainties
        /// </summary>
        public double StandardError
        {
            get { return this._StandardError; }
            set { this._StandardError = value; }
        }

        public ParameterNameValuePair[][] CovariancesByCurve { get; set; }
        #endregion

        /// <summary>
        /// Gets the relative change of the parameter, at the end of the fitting
        /// </summary>
        internal double RelativeChange
        {
            // Only the last assignment to Value is reflected here, not the total change from the
            // start value.
            get { return this._relativeChange; }
        }

        /// <summary>
        /// Transforms the object to its data contract.
        /// </summary>
        public ModelFitData.FitCurveParameterData ToData()
        {
            return new ModelFitData.FitCurveParameterData
                       {
                           Value          = _value,
                           RelativeChange = _relativeChange,
                           Name           = Name,
                           StartValue     = StartValue,
                           StandardError  = StandardError,
                           CovariancesByCurve =
                               CovariancesByCurve?.Select(
                                       a => a.Select(b =>
                                               new ModelFitData.ParameterNameValuePairData
                                                   {
                                                       Name = b.Name, Value = b.Value
                                                   }).ToArray())
                                   .ToArray()
                       };
        }
    }
}
