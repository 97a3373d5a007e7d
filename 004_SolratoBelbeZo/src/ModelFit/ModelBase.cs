/*
 * Drives a native curve fitter for an expression-based model. Callers register parameters and
 * curves. BeginFit opens a native fit handle and hands it each curve's data, and DoIteration steps
 * the fit until the native side reports success. UpdateParameterValues copies fitted values,
 * standard errors, covariances and chi-square back into each curve's parameters. EndFit does a
 * final update, closes the handle and returns to NoFit mode. The fit mode and the handle gate each
 * step: parameters and curves can be added only outside a fit, and UpdateParameterValues and
 * EndFit need one in progress. Subclasses supply Calculate, BChart5Expression and ToData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.BelbeZo.ModelFit.ModelFitData;
using Solrato.BelbeZo.SafeHandles;
using Microsoft.VisualBasic.CompilerServices;

namespace Solrato.BelbeZo.ModelFit {
    [SuppressMessage("Microsoft.Performance", "CA1001", Justification = "Dispose() method is implemented")]
    public abstract class ModelBase : IDisposable {
        #region  Fields 

        /// <summary>
        /// Native fit handle. It is set only when mFitBeginEx succeeds in BeginFit and is cleared
        /// again by EndFit or Dispose.
        /// </summary>
        private FitSafeHandle _bMathFit;
        private readonly MathModelType _type;
        private readonly string _expression;
        private readonly string _variable;
        private readonly List<ModelParameter> _parameters;
        private readonly List<FitCurve> _curves;
        /// <summary>
        /// Name, new value and relative change of the parameter that moved the most in the last
        /// UpdateParameterValues call. They are reset there to an empty name, NaN and 0.
        /// </summary>
        private string _maxRelativeChangeParameter;
        private double _maxRelativeChangeValue;
        private double _maxRelativeChangeParameterValue;
        private double _chi2;
        /// <summary>
        /// Iteration count that mFitDoIterationEx updates in place through a ref; DoIteration
        /// copies it out to its caller.
        /// </summary>
        private int _noIterations;
        /// <summary>
        /// Set when mFitDoIterationEx returns 1 and cleared by BeginFit. While it is set,
        /// DoIteration returns true without calling the native side.
        /// </summary>
        private bool _fittingSuccessful;
        private FitMode _fitMode;
        private bool _disposed;
        #endregion  // Fields

        #region "IDisposable Support"

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The native handle is released only on the Dispose(true) path. Both paths drop the
        /// reference, and the _disposed flag makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!_disposed) {
                if (disposing) {
                    if (_bMathFit != null) {
                        _bMathFit.Dispose();
                    }
                }
                _bMathFit = null;
                _disposed = true;
            }
        }
        //IDisposable
        #endregion

        #region  Construction & Finalize 

        protected ModelBase(MathModelType type, string expression, string variable) {
            _disposed = false;
            _type = type;
            _expression = expression;
            _variable = variable;
            _parameters = new List<ModelParameter>();
            _curves = new List<FitCurve>();
            _fitMode = FitMode.NoFit;
        }

        /// <summary>
        /// Rebuilds a model from its data form, reversing CopyModelBaseDataTo. Null curve or
        /// parameter lists stay null. Parameters are rebuilt from their stored Fit flags, so the
        /// positive bit added by AddParameter is kept. No native handle is restored.
        /// </summary>
        protected ModelBase(ModelBaseData modelBaseData) {
            _disposed = false;
            _chi2 = modelBaseData.Chi2;
            _curves = modelBaseData.Curves == null ? null : modelBaseData.Curves.Select(c => new FitCurve(c)).ToList();
            _expression = modelBaseData.Expression;
            _fitMode = modelBaseData.FitMode;
            _fittingSuccessful = modelBaseData.FittingSuccessful;
            _type = modelBaseData.MathModelType;
            _maxRelativeChangeParameter = modelBaseData.MaxRelativeChangeParameter;
            _maxRelativeChangeParameterValue = modelBaseData.MaxRelativeChangeParameterValue;
            _maxRelativeChangeValue = modelBaseData.MaxRelativeChangeValue;
            _noIterations = modelBaseData.NoIterations;
            _parameters = modelBaseData.Parameters == null ? null : modelBaseData.Parameters.Select(p => new ModelParameter(p.Name, p.Fit)).ToList();
            _variable = modelBaseData.Variable;
        }

        #endregion  // Construction & Finalize

        #region "Interfaces"

        // Exposed Properties
        // ------------------
        protected string Variable {
            get {
                return _variable;
            }
        }

        protected string Expression {
            get {
                return _expression;
            }
        }

        /// <summary>
        /// Wraps the live curve list in a new read-only view on each call, so the view also shows
        /// curves added later.
        /// </summary>
        protected System.Collections.ObjectModel.ReadOnlyCollection<FitCurve> Curves {
            get {
                return new System.Collections.ObjectModel.ReadOnlyCollection<FitCurve>(_curves); //to prevent ambigous reference
            }
        }

        public string MaxRelativeChangeParameter {
            get {
                return _maxRelativeChangeParameter;
            }
        }

        public double MaxRelativeChangeValue {
            get {
                return _maxRelativeChangeValue;
            }
        }

        public double MaxRelativeChangeParameterValue {
            get {
                return _maxRelativeChangeParameterValue;
            }
        }

        public bool FittingSuccessful {
            get {
                return _fittingSuccessful;
            }
        }

        // Exposed Methods
        // ---------------
        public void AddParameter(string name, ParameterFit fit, bool positive) {
            if (name == null) {
                throw new ArgumentNullException("name");
            }

            if (_fitMode == FitMode.Fit) {
                throw new BelbeZoException(BelbeZoExceptionType.FitInProgress);
            }

            // Names are compared case-insensitively, so adding "K" after "k" throws
            // ParameterAlreadyExists. ModelParameter folds the positive option into the Fit flags.
            foreach (ModelParameter parameter in _parameters) {
                if (name.Equals(parameter.Name, StringComparison.OrdinalIgnoreCase)) {
                    throw new BelbeZoException(BelbeZoExceptionType.ParameterAlreadyExists);
                }
            }
            _parameters.Add(new ModelParameter(name, fit, positive));
        }

        /// <summary>
        /// A curve's position in this list is its curve index, both for the native fit and for
        /// every curveIndex argument in this class.
        /// </summary>
        public void AddCurve(FitCurve curve) {
            if (_fitMode == FitMode.Fit) {
                throw new BelbeZoException(BelbeZoExceptionType.FitInProgress);
            }
            _curves.Add(curve);
        }

        public void BeginFit() {
            if (_fitMode == FitMode.Fit) {
                throw new BelbeZoException(BelbeZoExceptionType.FitInProgress);
            }

            // Parameter order sets the order of the flags, the names in the description and the
            // values passed to the native side, and these must agree by index.
            if (_parameters == null || _parameters.Count == 0) {
                throw new BelbeZoException(BelbeZoExceptionType.NoParameters);
            }

            int retVal;
            // The curve count goes to mFitBeginEx. Its codes -36 and -35 are mapped to
            // TooManyCurves and TooManyParameters.
            int noParams = _curves.Count;
            // Size Count - 1 + 1 equals Count. Each entry holds that parameter's Fit flags.
            int[] fitFlags = new int[_parameters.Count - 1 + 1];
            for (int i = 0; i <= _parameters.Count - 1; i++) {
                fitFlags[i] = _parameters[i].Fit;
            }

            string desc = CreateParameterDescription();

            // Begin fitting
            if (_bMathFit != null) {
                throw new BelbeZoException(BelbeZoExceptionType.FitInProgress);
            }
            // The native call writes the new handle into fit. It is wrapped in a FitSafeHandle
            // only when the call returns 0, so on any error no handle is kept.
            IntPtr fit = IntPtr.Zero;
            retVal = NativeMethods.mFitBeginEx(ref fit, (int)_type, _expression, desc, noParams, _parameters.Count, fitFlags);
            if (retVal != 0) {
                switch (retVal) {
                    case -36:
                        throw new BelbeZoException(BelbeZoExceptionType.TooManyCurves);
                    case -35:
                        throw new BelbeZoException(BelbeZoExceptionType.TooManyParameters);
                    default:
                        throw new BMath3Exception("mFitBegin", retVal);
                }
            } else {
                _bMathFit = new FitSafeHandle(fit);
            }
            // Fit mode is entered before the curves are added, so EndFit is the call that leaves
            // it, even if adding a curve throws.
            _fitMode = FitMode.Fit;
            _fittingSuccessful = false;

            foreach (FitCurve curve in _curves) {
                // Starting values are read from each curve by parameter name, in parameter list
                // order.
                double[] values = new double[_parameters.Count - 1 + 1];
                for (int i = 0; i <= _parameters.Count - 1; i++) {
                    values[i] = curve[_parameters[i].Name];
                }

                int nRestartPoints;
                double[] xRestart;
                // With no restart points the native call still receives a one-element array
                // holding 0, while the count passed is 0.
                if (curve.NoRestartPoints == 0) {
                    nRestartPoints = 0;
                    xRestart = new double[1]; //pass dummy restart point
                    xRestart[0] = 0d;
                } else {
                    nRestartPoints = curve.NoRestartPoints;
                    xRestart = new double[nRestartPoints - 1 + 1];
                    for (int i = 0; i <= nRestartPoints - 1; i++) {
                        xRestart[i] = curve.RestartPoints[i];
                    }
                }

                // add the FitCurve to our TmulticurveFit

                using (GlobalMemoryHandle xArray = new GlobalMemoryHandle(curve.XArray)) {
                    using (GlobalMemoryHandle yArray = new GlobalMemoryHandle(curve.YArray)) {
                        // The point count comes from the unmanaged copy of X. Both copies are
                        // freed as soon as this curve has been added.
                        retVal = NativeMethods.mFitAddEx(_bMathFit.ToIntPtr(), xArray.NoPoints, xArray.ToIntPtr, yArray.ToIntPtr, nRestartPoints, xRestart, _parameters.Count, values);
                        if (retVal != 0) {
                            throw new BMath3Exception("mFitAdd", retVal);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs one native iteration per call. It returns false while the fit goes on and true once
        /// mFitDoIterationEx returns 1. Code -12 becomes a FloatingPointException error, and any
        /// other nonzero code other than 1 becomes a BMath3Exception. The ref argument receives the
        /// iteration count only on 0 or 1.
        /// </summary>
        public bool DoIteration(ref int iterations) {
            // A finished fit answers true without checking the mode or touching the handle.
            if (_fittingSuccessful) {
                return true;
            } else {
                if (_fitMode != FitMode.Fit) {
                    throw new BelbeZoException(BelbeZoExceptionType.NoFitInProgress);
                }

                int result = NativeMethods.mFitDoIterationEx(_bMathFit.ToIntPtr(), ref _noIterations);
                switch (result) {
                    case -12:
                        throw new BelbeZoException(BelbeZoExceptionType.FloatingPointException);
                    case 0:
                        iterations = _noIterations;
                        return false;
                    case 1:
                        iterations = _noIterations;
                        _fittingSuccessful = true;
                        return true;
                    default:
                        throw new BMath3Exception("mFitDoIteration", result);
                }
            }
        }

        public void EndFit() {
            if (_fitMode != FitMode.Fit) {
                throw new BelbeZoException(BelbeZoExceptionType.NoFitInProgress);
            }

            // Final values are pulled from the handle before it is closed, because
            // UpdateParameterValues needs the handle.
            UpdateParameterValues();

            int retVal;
            int afterFit = 0;
            // The handle is marked invalid and dropped, and the mode is reset, before the return
            // code is checked. Even a failing mFitEndEx leaves the model ready for a new BeginFit.
            retVal = NativeMethods.mFitEndEx(_bMathFit.ToIntPtr(), ref afterFit);
            _bMathFit.SetHandleAsInvalid();
            _bMathFit.Dispose();
            _bMathFit = null;
            _fitMode = FitMode.NoFit;
            if (retVal < 0) {
                throw new BMath3Exception("mFitEnd", retVal);
            }
        }

        public void UpdateParameterValues() {
            if (_fitMode != FitMode.Fit) {
                throw new BelbeZoException(BelbeZoExceptionType.NoFitInProgress);
            }

            // Reset so that the name stays empty and the value NaN when no parameter changes by
            // more than 0, or when every old value is 0. The method can also be called mid-fit to
            // read intermediate values.
            _maxRelativeChangeParameter = "";
            _maxRelativeChangeParameterValue = double.NaN;
            _maxRelativeChangeValue = 0;
            int ret;
            for (int j = 0; j <= _curves.Count - 1; j++) {
                // get the curve from the fit
                FitCurve curve = _curves[j];

                //! Parameters
                double[] values = new double[_parameters.Count - 1 + 1];
                // Fitted values for curve j, in parameter order; the native side fills the array
                // in place.
                ret = NativeMethods.mFitGetPrmsEx(_bMathFit.ToIntPtr(), j, _parameters.Count, values);
                if (ret != 0) {
                    throw new BMath3Exception("mFitGetPrms", ret);
                }

                //! Standard Errors
                double[] stdErrs = new double[_parameters.Count - 1 + 1];
                ret = NativeMethods.mFitGetStdErrEx(_bMathFit.ToIntPtr(), j, _parameters.Count, stdErrs);
                if (ret != 0) {
                    throw new BMath3Exception("mFitGetStdErr", ret);
                }

                //! Covariances
                double[][][] covariances = new double[_parameters.Count - 1 + 1][][];
                for (int ip = 0; ip <= _parameters.Count - 1; ip++) {
                    covariances[ip] = new double[_curves.Count - 1 + 1][];
                    for (int j2 = 0; j2 <= _curves.Count - 1; j2++) {
                        covariances[ip][j2] = new double[_parameters.Count - 1 + 1];
                        ret = NativeMethods.mFitGetCovariance(_bMathFit.ToIntPtr(), j, j2, ip, _parameters.Count, covariances[ip][j2]);
                        if (ret != 0) {
                            throw new BMath3Exception("mFitGetCovariance", ret);
                        }

                    }
                }

                //! Update parameters
                for (int i = 0; i <= _parameters.Count - 1; i++) {
                    // get_Parameter looks the value up by model parameter name, so every curve
                    // must hold each model parameter.
                    FitCurveParameter fitCurveParameter = curve.get_Parameter(_parameters[i].Name);
                    double oldValue = fitCurveParameter.Value;
                    fitCurveParameter.Value = values[i];
                    // A zero old value is skipped to avoid dividing by it. Example: 2.0 refitted
                    // to 2.5 gives |0.5 / 2.0| = 0.25, which is recorded only if it beats every
                    // earlier change across all curves.
                    if (Math.Abs(oldValue) > 0) {
                        double relChange = Math.Abs((fitCurveParameter.Value - oldValue) / oldValue);
                        if (relChange > _maxRelativeChangeValue) {
                            _maxRelativeChangeParameter = _parameters[i].Name;
                            _maxRelativeChangeParameterValue = fitCurveParameter.Value;
                            _maxRelativeChangeValue = relChange;
                        }
                    }

                    fitCurveParameter.StandardError = stdErrs[i];
                    // This parameter's rows, one per curve j2, become arrays of name/value pairs.
                    fitCurveParameter.CovariancesByCurve = ConvertCovariances(covariances[i]);
                }
            }

            // Chi-square is read once for the whole fit, after all curves have been updated.
            ret = NativeMethods.mFitGetChi2Ex(_bMathFit.ToIntPtr(), ref _chi2);
            if (ret != 0) {
                throw new BMath3Exception("mFitGetChi2", ret);
            }
        }

        /// <summary>
        /// Pairs each value with the parameter name at the same index. The input needs one row per
        /// curve, each holding one value per parameter, as built in UpdateParameterValues.
        /// </summary>
        private ParameterNameValuePair[][] ConvertCovariances(IList<double[]> covariances) {
            List<ParameterNameValuePair[]> result = new List<ParameterNameValuePair[]>();
            for (int i = 0; i <= _curves.Count - 1; i++) {
                List<ParameterNameValuePair> covariancesForCurve = new List<ParameterNameValuePair>();
                for (int j = 0; j <= _parameters.Count - 1; j++) {
                    covariancesForCurve.Add(new ParameterNameValuePair(_parameters[j].Name, covariances[i][j]));
                }
                result.Add(covariancesForCurve.ToArray());
            }
            return result.ToArray();
        }
        // TFitParameterListVB.Parameters
        [System.Runtime.CompilerServices.IndexerName("Parameters")]
        public
        System.Collections.ObjectModel.ReadOnlyCollection<FitCurveParameter>
        this[int curveIndex] {
            // Indexer compiled under the name Parameters. It returns a read-only view of one
            // curve's parameter list, and a bad index throws from the list itself.
            get {
                return new System.Collections.ObjectModel.
                ReadOnlyCollection<FitCurveParameter>(_curves[curveIndex].Parameters);
            }
        }

        public double Chi2 {
            get {
                return _chi2;
            }
        }

        protected void VerifyCurveIndex(int curveIndex) {
            // Valid indices run from 0 to NoCurves - 1; anything else throws ArgumentException.
            if (curveIndex < 0 | curveIndex > _curves.Count - 1) {
                throw new System.ArgumentException("Invalid curve index.");
            }
        }

        /// <summary>
        /// Joins parameter names with ";" in list order and, for Expression and ODE models, puts
        /// the variable first. Example: variable "t" with parameters "a" and "b" gives "t;a;b",
        /// while a RIODE model gives "a;b".
        /// </summary>
        protected virtual string CreateParameterDescription() {
            string result = "";
            for (int i = 0; i <= _parameters.Count - 1; i++) {
                if (i > 0) {
                    result += ";";
                }
                result += _parameters[i].Name;
            }

            if (_type == MathModelType.Expression | _type == MathModelType.ODE) {
                result = _variable + ";" + result;
            }
            return result;
        }

        public double GetParameterValue(int curveIndex, string parameterName) {
            VerifyCurveIndex(curveIndex);

            double functionReturnValue;
            foreach (FitCurveParameter par in this[curveIndex]) {
                // CompareString with false is a binary, case-sensitive match, unlike the
                // case-insensitive duplicate check in AddParameter. The first match in the curve's
                // parameter order wins.
                if (Operators.CompareString(par.Name, parameterName, false) == 0) {
                    functionReturnValue = par.Value;
                    return functionReturnValue;
                }
            }
            throw new System.ArgumentException("No parameter with name '" + parameterName + "' exists.");
        }

        public double GetParameterStandardError(int curveIndex, string parameterName) {
            VerifyCurveIndex(curveIndex);

            double functionReturnValue;
            foreach (FitCurveParameter par in this[curveIndex]) {
                // Same case-sensitive lookup as GetParameterValue, returning the standard error
                // set by UpdateParameterValues.
                if (Operators.CompareString(par.Name, parameterName, false) == 0) {
                    functionReturnValue = par.StandardError;
                    return functionReturnValue;
                }
            }
            throw new System.ArgumentException("No parameter with name '" + parameterName + "' exists.");
        }

        /// <summary>
        /// Start and end of the curve's X range, taken from FitCurve.XMin and XMax.
        /// </summary>
        public double GetCurveStartTime(int curveIndex) {
            VerifyCurveIndex(curveIndex);
            return _curves[curveIndex].XMin;
        }

        public double GetCurveEndTime(int curveIndex) {
            VerifyCurveIndex(curveIndex);
            return _curves[curveIndex].XMax;
        }

        public void MaxRelativeChange(ref string parameterName, ref double parameterValue, ref double parameterRelativeChange) {
            // Scans every curve's parameters for the largest absolute RelativeChange. The name and
            // value refs are written only when some change exceeds 0; otherwise they keep the
            // caller's values.
            parameterRelativeChange = 0;
            for (int curveIndex = 0; curveIndex <= _curves.Count - 1; curveIndex++) {
                foreach (FitCurveParameter par in this[curveIndex]) {
                    if (Math.Abs(par.RelativeChange) > parameterRelativeChange) {
                        parameterName = par.Name;
                        parameterValue = par.Value;
                        parameterRelativeChange = Math.Abs(par.RelativeChange);
                    }
                }
            }
        }

        public int NoCurves {
            get {
                return _curves.Count;
            }
        }

        /// <summary>
        /// Evaluates the fitted model for one curve at the given X values.
        /// </summary>
        public abstract double[] Calculate(int curveIndex, double[] xArray);

        public abstract string BChart5Expression(int curveIndex);
        #endregion

        #region "MFit entity methods"
        /// <summary>
        /// Writes every field except the native handle into the data object, in the form the data
        /// constructor reads back.
        /// </summary>
        protected void CopyModelBaseDataTo(ModelBaseData modelBaseData) {
            modelBaseData.Chi2 = _chi2;
            modelBaseData.Curves = _curves == null ? null : _curves.Select(c => c.ToData()).ToList();
            modelBaseData.Expression = _expression;
            modelBaseData.FitMode = _fitMode;
            modelBaseData.FittingSuccessful = _fittingSuccessful;
            modelBaseData.MathModelType = _type;
            modelBaseData.MaxRelativeChangeParameter = _maxRelativeChangeParameter;
            modelBaseData.MaxRelativeChangeParameterValue = _maxRelativeChangeParameterValue;
            modelBaseData.MaxRelativeChangeValue = _maxRelativeChangeValue;
            modelBaseData.NoIterations = _noIterations;
            modelBaseData.Parameters = _parameters == null ? null : _parameters.Select(p => p.ToData()).ToList();
            modelBaseData.Variable = _variable;
        }

        public abstract ModelBaseData ToData();
        #endregion
    }
}
