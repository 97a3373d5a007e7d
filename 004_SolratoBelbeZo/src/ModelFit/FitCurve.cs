using System;
using System.Collections.Generic;
using System.Linq;
using Rar = Solrato.BelbeZo.ModelFit.ModelFitData;


namespace Solrato.BelbeZo.ModelFit
{
    /// <summary>
    /// This class contains data for all user to use for the curves in the model fitting.
    /// </summary>
    public class FitCurve
    {
        readonly double[]              _xArray;
        readonly double[]              _yArray;
        readonly double                _xMin;
        readonly double                _xMax;
        readonly double                _yMin;
        readonly double                _yMax;
        readonly List<FitCurveParameter> _parameters;
        readonly List<double>            _restartPoints;

        /// <summary>
        /// Initializes the fit curve.
        /// </summary>
        /// <param name="xArray">x-array values</param>
        /// <param name="yArray">y-array values</param>
        /// <remarks>The x values in the curve must be sorted.</remarks>
        public FitCurve(double[] xArray, double[] yArray)
        {
            if (xArray == null) throw new ArgumentNullException("xArray");
            if (yArray == null) throw new ArgumentNullException("yArray");
            if (xArray.Length != yArray.Length) throw new ArgumentException("Arrays have different length.");

            // The range starts inverted so that the first element replaces both bounds. With empty
            // arrays no element is seen, and the bounds stay at double.MaxValue and
            // double.MinValue.
            this._xMin = double.MaxValue;
            this._xMax = double.MinValue;
            for (int i = 0; i <= (xArray.Length - 1); i++)
            {
                this._xMin = System.Math.Min(xArray[i], this._xMin);
                this._xMax = System.Math.Max(xArray[i], this._xMax);
                // Equal neighbours pass this check, so repeated x values are allowed; only a
                // strictly decreasing step such as 2.0 followed by 1.5 is rejected.
                if (i < xArray.Length - 1 && xArray[i] > xArray[i + 1])
                    throw new ArgumentException("The x-array must be sorted.");
            }

            // The y range is taken over all values in the order given, because only x has to be
            // sorted.
            this._yMin = double.MaxValue;
            this._yMax = double.MinValue;
            for (int i = 0; i <= (yArray.Length - 1); i++)
            {
                this._yMin = System.Math.Min(yArray[i], this._yMin);
                this._yMax = System.Math.Max(yArray[i], this._yMax);
            }

            // The arrays are copied, so later changes to the caller's arrays do not alter the
            // curve or its stored ranges.
            this._xArray = new double[xArray.Length - 1 + 1];
            Array.Copy(xArray, this._xArray, xArray.Length);

            this._yArray = new double[yArray.Length - 1 + 1];
            Array.Copy(yArray, this._yArray, yArray.Length);

            this._parameters = new List<FitCurveParameter>();
            this._restartPoints = new List<double>();
        }

        /// <summary>
        /// Rebuilds a curve from its data contract. The ranges are taken as stored and not
        /// recomputed, and sortedness is not checked. A null collection in the contract stays null
        /// here.
        /// </summary>
        internal FitCurve(Rar.FitCurveData fitCurveData)
        {
            _restartPoints =
                fitCurveData.RestartPoints?.ToList();

            // Each parameter is rebuilt through its own data-contract constructor, which keeps its
            // value, relative change, standard error and covariances.
            _parameters = fitCurveData.Parameters?.Select(
                p => new FitCurveParameter(p))
                .ToList();

            _xArray     = fitCurveData.XArray?.ToArray();
            _yArray     = fitCurveData.YArray?.ToArray();
            _xMin       = fitCurveData.XMin;
            _yMin       = fitCurveData.YMin;
            _xMax       = fitCurveData.XMax;
            _yMax       = fitCurveData.YMax;            
        }

        /// <summary>
        /// Adds a parameter that is to be fitted.
        /// </summary>
        /// <param name="name">parameter name</param>
        /// <param name="startValue">parameter start value</param>
        public void AddParameter(string name, double startValue)
        {
            // Duplicate names are accepted. Lookup by name returns the first match, so a later
            // duplicate cannot be reached by name.
            this._parameters.Add(new FitCurveParameter(name, startValue));
        }

        /// <summary>
        /// Adds a new point that restart will be made from. This point have
        /// to be within the range of X-data.
        /// </summary>
        /// <param name="newPoint">The new point</param>
        public void AddRestartPoint(double newPoint)
        {
            // The point is stored as given. The range rule in the summary above is not enforced
            // here.
            this._restartPoints.Add(newPoint);
        }

        #region private properties
        internal int NoPoints
        {
            get { return this._xArray.Length; }
        }

        /// <summary>
        /// The internal arrays are returned directly, not copied, so callers must not write to
        /// them.
        /// </summary>
        internal double[] XArray
        {
            get { return this._xArray; }
        }

        internal double[] YArray
        {
            get { return this._yArray; }
        }

        /// <summary>
        /// Returns the start value of the parameter with the parameter name.
        /// <para>Will throw an exception if the parameter name is not found.</para>
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ParameterStartValue")]
        internal double this[string parameterName]
        {
            get { return this.get_Parameter(parameterName).StartValue; }
        }

        internal int NoRestartPoints
        {
            get { return this._restartPoints.Count; }
        }

        internal List<double> RestartPoints
        {
            // Returns a copy, so callers cannot add to or remove from the curve's own restart
            // points.
            get { return new List<double>(this._restartPoints.ToArray()); }
        }

        /// <summary>
        /// The name match ignores case, so "Kd" and "KD" refer to the same parameter.
        /// </summary>
        internal FitCurveParameter get_Parameter(string parameterName)
        {
            foreach (FitCurveParameter p in this._parameters)
            {
                if (p.Name.Equals(parameterName, StringComparison.OrdinalIgnoreCase)) return p;
            }
            throw new ArgumentException("Parameter '" + parameterName + "' not found.");
        }
        #endregion

        #region public properties
        /// <summary>
        /// Returns the live list, so changes made through it affect this curve.
        /// </summary>
        internal List<FitCurveParameter> Parameters
        {
            get { return this._parameters; }
        }

        /// <summary>
        /// Gets the lowest x-value in the fit curve.
        /// </summary>
        public double XMin
        {
            get { return this._xMin; }
        }

        /// <summary>
        /// Gets the highest x-value in the fit curve.
        /// </summary>
        public double XMax
        {
            get { return this._xMax; }
        }

        /// <summary>
        /// Gets the lowest y-value in the fit curve.
        /// </summary>
        public double YMin
        {
            get { return this._yMin; }
        }

        /// <summary>
        /// Gets the highest y-value in the fit curve.
        /// </summary>
        public double YMax
        {
            get { return this._yMax; }
        }
        #endregion

        /// <summary>
        /// Represents the FitCurve as a string
        /// </summary>
        public override string ToString()
        {
        	string ReturnValue = "Class: FitCurve\n";
            ReturnValue += "Number of points: " + this.NoPoints.ToString() + "\n";
            ReturnValue += "Parameters:\n";
            foreach (FitCurveParameter Parameter in this._parameters)
            {
                // Values are formatted with four significant digits in the current culture, so the
                // text is for display and is not meant to be parsed back.
                ReturnValue += " " + Parameter.Name + "=" + Parameter.Value.ToString("G4", System.Globalization.NumberFormatInfo.CurrentInfo) + "\n";
            }
            ReturnValue += "Restart points:\n";
            foreach (double RestartPoint in this._restartPoints)
            {
                ReturnValue += " " + RestartPoint.ToString(System.Globalization.NumberFormatInfo.CurrentInfo) + "\n";
            }
            return ReturnValue;
        }

        /// <summary>
        /// Transforms the object to its data contract.
        /// </summary>
        public Rar.FitCurveData ToData()
        {
            // Collections and arrays are copied, so the contract and the curve do not share
            // mutable state.
            return new Rar.FitCurveData
                       {
                           RestartPoints =
                               _restartPoints
                               ?.ToList(),

                           Parameters =
                               _parameters
                               ?.Select(p => p.ToData())
                               .ToList(),

                           XArray = _xArray?.ToArray(),
                           YArray = _yArray?.ToArray(),
                           XMin   = _xMin,
                           YMin   = _yMin,
                           XMax   = _xMax,
                           YMax   = _yMax
                       };
        }
    }
}
