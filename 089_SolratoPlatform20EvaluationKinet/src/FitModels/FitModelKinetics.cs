/*
 * Prepares and runs a kinetic curve fit over a series' included curves and then reads the fitted
 * values back. Template parameters whose injection is not Always are expanded into a fixed "#0"
 * copy plus "#1".."#N" copies, where N is Series.MaxNoInjections. BeginFit calls InitParameters,
 * which for RIODE models rewrites Settings.Expression, rebuilds the expanded list, recreates
 * Results for every curve and expanded parameter, and fills in start values. BeginFit then rejects
 * NaN start values and builds a FitHandler with one FitCurve per included curve.
 * GetFittedParameters copies results back by curve position in the same enumeration order, then
 * swaps connected parameter pairs when their fitted order calls for it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.BelbeZo;
using Solrato.BelbeZo.ModelFit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;


namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
    using DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
    using DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

    public class FitModelKinetics : FitModel
    {
        /// <summary>
        /// Expanded parameter list, rebuilt from Settings.TemplateParameters. Its order sets the
        /// order in which parameters are added to the fit and to every FitCurve.
        /// </summary>
        internal TemplateParameterCollection ExpTemplateParameters { get; private set; }

        #region Constructors

        public FitModelKinetics(SeriesModel series, FitEntity entity) : base(series, entity)
        {
            // This check runs only after the base constructor has already received the series.
            if (series == null) throw new ArgumentNullException("series");

            // The default entity only seeds the collection, because GenerateExpandedParametersList
            // clears it and refills it from Settings.
            Init();
        }

        private void Init()
        {
            TemplateParameterCollectionEntity defParameters = TemplateParameterCollection.CreateDefaultEntity();
            ExpTemplateParameters = new TemplateParameterCollection(defParameters);
            GenerateExpandedParametersList();
        }

        #endregion

        #region Methods

        private IReadOnlyCollection<string> ParametersMissingStartValue(bool hasFitOptions)
        {
            // Distinct is needed because each name is produced once per curve. For example, "ka#2"
            // missing on three curves is reported as "ka" a single time.
            return YieldParametersMissingStartValue(hasFitOptions)
                .Distinct()
                .ToList();
        }

        private IEnumerable<string> YieldParametersMissingStartValue(bool hasFitOptions)
        {
            // Pairs every included curve with every expanded parameter and keeps the pairs whose
            // fit-option presence equals the flag and whose Results value is NaN. The "!(x ^ y)"
            // test is an equality check on the two booleans.
            return Series.SampleCurves.AllIncludedCurves
                .SelectMany(
                    c => ExpTemplateParameters,
                    (c, t) => new { c, t })
                .Where(a => !(HasFitOptions(a.t) ^ hasFitOptions)
                            && Double.IsNaN(Results.GetParameterValue(a.c.CurveKey.AsString(), a.t.Name)))
                .Select(a => new { a, name = a.t.Name })
                .Select(a => a.a.t.Injection == ParameterInjection.Always ? a.name : a.name.Substring(0, a.name.LastIndexOf("#", StringComparison.Ordinal)));
        }

        private static bool HasFitOptions(TemplateParameterItem templateParameter)
        {
            return templateParameter.FitOptions.FitOptions.Count > 0;
        }

        public override bool HasSameValueForAllCurves(TemplateParameterItem templateParameter)
        {
            // && binds tighter than ||, so a constant numeric start expression qualifies whether
            // or not the parameter is global.
            return templateParameter.IsGlobal && (templateParameter.Injection == ParameterInjection.Always || Series.MaxNoInjections == 1) || templateParameter.IsConstantAndNumericStartValueExpression;
        }

        internal override TemplateParameterItem FindMatchingGlobalParameter(string parameterName)
        {
            var matchingParam = base.FindMatchingGlobalParameter(parameterName);
            // If there is no exact match for "Rmax", this falls back to the first global template
            // parameter whose name starts with "Rmax".
            if (parameterName == "Rmax" && matchingParam == null)
            {
                matchingParam =
                    Settings.TemplateParameters.FirstOrDefault(
                        p => p.IsGlobal && p.Name.StartsWith(parameterName, StringComparison.Ordinal));
            }
            return matchingParam;
        }

        public override FittedParameterItem GetGlobalParameter(KinCurveModel curve, TemplateParameterItem parameter)
        {
            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // Non-Always parameters are read through their first-injection copy, so "ka" becomes
            // "ka#1".
            string parameterName = parameter.Injection == ParameterInjection.Always
                                       ? parameter.Name
                                       : parameter.Name + "#1";
            return Results.GetParameter(curve.CurveKey.AsString(), parameterName);
        }

        internal string BaseExpression
        {
            get
            {
                // Returns the text before the first "@", or the whole expression if there is none.
                // GenerateRiodeExpression starts from this, so regenerating replaces the appended
                // sections instead of stacking them.
                string retVal = Settings.Expression;
                int idx = retVal.IndexOf("@", StringComparison.Ordinal);
                if (idx > -1)
                {
                    retVal = retVal.Substring(0, idx);
                }
                return retVal;
            }
        }

        public override FitHandler BeginFit()
        {
            // Must run first: it rebuilds the expanded list and Results, and the NaN checks below
            // read those start values.
            InitParameters();

            var missingParametersWithOptions = ParametersMissingStartValue(hasFitOptions: true);
            var missingParametersWithoutOptions = ParametersMissingStartValue(hasFitOptions: false);

            if (missingParametersWithOptions.Any() || missingParametersWithoutOptions.Any())
            {
                return FitHandler.CreateMessage(FitModelMessage.InitialValueMissing, new MissingParametersModel(missingParametersWithOptions, missingParametersWithoutOptions));
            }

            // A negative iteration limit ends here with no message, before the curve count is
            // checked, and no handler is created.
            if (Settings.MaxNoIterations < 0)
            {
                return FitHandler.CreateMessage(FitModelMessage.None);
            }

            if (Series.TotalNoIncludedCurves == 0)
            {
                return FitHandler.CreateMessage(FitModelMessage.NoCurvesIncluded);
            }

            // The handler is disposed in finally unless ownership has passed to the caller, which
            // happens when it is nulled just before the return.
            FitHandler fitHandler = null;

            try
            {
                switch (Settings.ModelType)
                {
                    case MathModelType.Expression:
                        fitHandler = FitHandler.CreateExpression(Settings.Expression, Settings.Variable);
                        break;
                    case MathModelType.RIODE:
                        fitHandler = FitHandler.CreateRiode(Settings.Expression);
                        break;
                }

                if (fitHandler == null)
                {
                    // Reached for any model type other than Expression or RIODE, because the
                    // switch leaves the handler null.
                    throw new NotSupportedException("Model type not supported.");
                }

                Results.Iterations = 0;
                foreach (TemplateParameterItem parameter in ExpTemplateParameters)
                {
                    // Parameters are registered in ExpTemplateParameters order, and each FitCurve
                    // below adds the same names in the same order.
                    fitHandler.Fit.AddParameter(parameter.Name, parameter.Fit, parameter.IsPositive);
                }

                foreach (KinCurveModel curve in Series.SampleCurves.AllIncludedCurves)
                {
                    var timeLimit = Settings.GetTimeLimits(curve);
                    // Only points inside the curve's start/stop time window are passed to the fit.
                    var data = curve.XyValues.CreateArrays(timeLimit.StartTime, timeLimit.StopTime);
                    var modelCurve = new FitCurve(data.XValues(), data.YValues());

                    foreach (TemplateParameterItem parameter in ExpTemplateParameters)
                    {
                        double startValue = Results.GetParameterValue(curve.CurveKey.AsString(), parameter.Name);
                        modelCurve.AddParameter(parameter.Name, startValue);
                    }

                    // Adds two restart points, the aligned start and stop time, for each
                    // sub-injection counted for analysis.
                    for (int injIndex = 0; injIndex < curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionCount(SubInjectionFilter.ForAnalysis); injIndex++)
                    {
                        modelCurve.AddRestartPoint(curve.AlignedInjectionStartTime(injIndex));
                        modelCurve.AddRestartPoint(curve.AlignedInjectionStopTime(injIndex));
                    }

                    // Curves are added in AllIncludedCurves order. GetFittedParameters maps
                    // results back by this position.
                    fitHandler.Fit.AddCurve(modelCurve);
                }

                // Clearing the local keeps finally from disposing the handler that is being
                // returned.
                var result = fitHandler;
                fitHandler = null;
                return result;
            }
            finally
            {
                if (fitHandler != null) fitHandler.Dispose();
            }
        }

        protected override void GetFittedParameters(ModelBase fit)
        {
            // The index only matches the right curve if AllIncludedCurves still enumerates the
            // same curves in the same order as when BeginFit built the fit.
            int curveIndex = 0;
            foreach (KinCurveModel curve in Series.SampleCurves.AllIncludedCurves)
            {
                foreach (FitCurveParameter parameter in fit[curveIndex])
                {
                    FittedParameterItem modelParameter = Results.GetParameter(curve.CurveKey.AsString(), parameter.Name);
                    modelParameter.Value = parameter.Value;
                    modelParameter.StandardError = parameter.StandardError;
                }
                curveIndex++;
            }
            // The swap check needs fitted values, so it runs after every curve has been written.
            SwapParametersIfNecessarry();
        }

        /// <summary>
        /// needsSwap is set when any controlling parameter on any curve is out of order; when it
        /// is true, every connected pair on every curve is swapped.
        /// </summary>
        internal void SwapParametersIfNecessarry()
        {
            // Any single out-of-order pair on any curve sets this flag. NeedsSwap is written first
            // in the || so it is still evaluated once the flag is already true.
            bool needsSwap = false;
            foreach (KinCurveModel curve in Series.SampleCurves.AllIncludedCurves)
            {
                foreach (TemplateParameterItem parameter in ExpTemplateParameters)
                {
                    double fittedValue = Results.GetParameterValue(curve.CurveKey.AsString(), parameter.Name);
                    if (parameter.ControllingOrder)
                    {
                        double connectedFittedValue = Results.GetParameterValue(curve.CurveKey.AsString(), parameter.ConnectedTo);
                        needsSwap = NeedsSwap(parameter, fittedValue, connectedFittedValue, curve) || needsSwap;
                    }
                }
            }
            if (needsSwap)
                SwapParameters();
        }

        /// <summary>
        /// By default, the controlling parameter is expected to fit at or above its connected one.
        /// If its start value is below the connected start value, that expectation is reversed. For
        /// example, starts of 1 and 5 reverse it, so fitted values of 6 and 2 need a swap. Equal
        /// fitted values never need a swap.
        /// </summary>
        private bool NeedsSwap(TemplateParameterItem parameter, double fittedValue, double connectedFittedValue, KinCurveModel curve)
        {
            //If any values are NaN no swap is valid
            if (Double.IsNaN(fittedValue) ||
                Double.IsNaN(connectedFittedValue))
                return false;

            //If initial values are reversed, change the logic to add a reverse. 
            bool controllingOrderAllowed = true;
            TemplateParameterItem connectedParemeter = ExpTemplateParameters.FirstOrDefault(p => p.Name.Equals(parameter.ConnectedTo));
            // If no expanded parameter has the connected name, the normal order is kept.
            if (connectedParemeter != null)
            {
                double paramStartValue = curve.GetValueFromExpression(parameter.StartValueExpression);
                double connectedParamStartValue = curve.GetValueFromExpression(connectedParemeter.StartValueExpression);
                if (paramStartValue < connectedParamStartValue)
                {
                    controllingOrderAllowed = false;
                }
            }

            if (fittedValue < connectedFittedValue && controllingOrderAllowed)
            {
                return true;
            }

            if (fittedValue > connectedFittedValue && !controllingOrderAllowed)
            {
                return true;
            }
            return false;
        }

        private void SwapParameters()
        {
            //Should not be called except from GetFittedParameters(ModelBase fit)
            //This method is needed because we need fitted values to check if parameters must be switched and self expression properties are used in order to sort parameters correctly by controlling behavior
            foreach (KinCurveModel curve in Series.SampleCurves.AllIncludedCurves)
            {
                // Tracked per curve so a pair that is linked both ways (A to B and B to A) is
                // exchanged only once.
                List<FittedParameterItem> swappedParameters = new List<FittedParameterItem>();
                foreach (TemplateParameterItem paramater in ExpTemplateParameters)
                {
                    if (!String.IsNullOrEmpty(paramater.ConnectedTo))
                    {
                        if (!swappedParameters.Any(p => p.Name.Equals(paramater.Name)))
                        {
                            SwapParameter(curve, paramater, swappedParameters);
                        }

                    }
                }
            }
        }

        private void SwapParameter(ICurveModel curve, TemplateParameterItem paramater, List<FittedParameterItem> swappedParameters)
        {
            FittedParameterItem parameterOne = Results.GetParameter(curve.CurveKey.AsString(), paramater.Name);
            FittedParameterItem parameterTwo = Results.GetParameter(curve.CurveKey.AsString(), paramater.ConnectedTo);

            // Three-way exchange: the clone keeps the second parameter's values while it takes the
            // first's, and then the first takes the clone's.
            FittedParameterItem parameterThree = parameterTwo.Clone();
            parameterTwo.SetAllValues(parameterOne);
            parameterOne.SetAllValues(parameterThree);

            swappedParameters.Add(parameterOne);
            swappedParameters.Add(parameterTwo);
        }

        public override int CalculateNumberOfPoints()
        {
            // Counts every XY point of each curve whose markers are included, not just the
            // time-limited range that BeginFit passes to the fit.
            return Series.SampleCurves.Where(curve => curve.Markers.Included).Sum(curve => curve.XyValues.Length);
        }

        protected void InitParameters()
        {
            if (Settings.ModelType == MathModelType.RIODE)
            {
                // Runs before expansion so Settings.Expression reflects the current template
                // parameters and injection count.
                GenerateRiodeExpression();
            }

            GenerateExpandedParametersList();
            // CreateParameters clears Results, so every value from earlier fits is discarded and
            // refilled below.
            CreateParameters();

            foreach (KinCurveModel curve in Series.SampleCurves.AllIncludedCurves)
            {
                foreach (TemplateParameterItem parameter in ExpTemplateParameters)
                {
                    var par = Results.GetParameter(curve.CurveKey.AsString(), parameter.Name);
                    int injIndex;

                    if (parameter.Injection != ParameterInjection.Always)
                    {
                        // Non-Always names carry their injection number after the last "#". For
                        // example, "ka#2" gives injIndex 1.
                        int t = par.Name.LastIndexOf("#", StringComparison.Ordinal);
                        // Reads all digits after "#"; the result is the zero-based injection index.
                        injIndex = Int32.Parse(par.Name.Substring(t + 1), CultureInfo.InvariantCulture) - 1;
                    }
                    else
                    {
                        // Always parameters, including "#0" copies, map to the first injection.
                        injIndex = 0;
                    }

                    switch (parameter.MapTo)
                    {
                        case MapParameterTo.InjectionStartTime:
                            par.Value = curve.AlignedInjectionStartTime(injIndex);
                            break;
                        case MapParameterTo.InjectionStopTime:
                            par.Value = curve.AlignedInjectionStopTime(injIndex);
                            break;
                        case MapParameterTo.TimeOfFirstPointAfterInjectionStop:
                            // Uses the last sub-injection counted for analysis, or index 0 for
                            // dual injection models.
                            par.Value = curve.TimeOfFirstPointAfterInjectionStop(GetLastSubInjectionIndexBeforeInjectionStop(curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections)), parameter.IsPositive);
                            break;
                        case MapParameterTo.YMaxAfterInjectionStop:
                            par.Value = curve.MaximumResponseAfterInjectionStop(GetLastSubInjectionIndexBeforeInjectionStop(curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections)), parameter.IsPositive);
                            break;
                        case MapParameterTo.Flow:
                            // A missing flow rate becomes NaN, which BeginFit then reports as a
                            // missing start value.
                            par.Value = curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).FlowRate ?? Double.NaN;
                            break;
                        case MapParameterTo.MolarConcentration:
                            var conc = ConcentrationUnitConverter.ConvertToMolar(curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SubInjectionConcentrations, curve.ConcentrationUnit, curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).MolecularWeightFromTypePatternPreferSubInjectionA()).ToList();
                            // An injection index past the converted concentrations yields -1, not
                            // NaN, so it is not reported as missing.
                            par.Value = injIndex < conc.Count ? conc[injIndex] : -1;
                            break;
                        case MapParameterTo.MW:
                            par.Value = curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).MolecularWeightFromTypePatternPreferSubInjectionA() ?? Double.NaN;
                            break;
                        case MapParameterTo.None:
                            par.Value = curve.GetValueFromExpression(parameter.StartValueExpression);
                            // Positive-only parameters with a negative evaluated start are clamped
                            // to 0.
                            if (parameter.IsPositive && par.Value < 0) par.Value = 0;
                            break;
                    }
                }
            }
        }

        private static int GetLastSubInjectionIndexBeforeInjectionStop(IInjectionModel injectionModel)
        {
            if (injectionModel is IInjectionModelDual)
            {
                return 0;
            }
            else
            {
                // With no analysed sub-injections, this returns -1.
                return injectionModel.SubInjectionCount(SubInjectionFilter.ForAnalysis) - 1;
            }
        }

        private void CreateParameters()
        {
            Results.ClearParameters();
            foreach (KinCurveModel curve in Series.SampleCurves.AllIncludedCurves)
            {
                foreach (TemplateParameterItem parameter in ExpTemplateParameters)
                {
                    // Adds one entry per included curve for every expanded parameter name.
                    Results.AddParameter(curve.CurveKey.AsString(), parameter.Name);
                }
            }
        }

        /// <summary>
        /// Builds up the expression in the Settings object
        /// </summary>
        private void GenerateRiodeExpression()
        {
            // result = "k*A*(B-C)+D-E*exp(-ddd)@x;k;A;B;C;ddd;ddd#1;ddd#2@k=k;A=A...
            var expr = new StringBuilder(BaseExpression);
            // With Variable "x", ka as OnlyAssociation, kd as Always and two injections, this
            // produces base + "@x;ka;kd@ka=ka#0;kd=kd;@ka=ka#1;@ka=ka#0;@ka=ka#2;@ka=ka#0;". The
            // name list uses the unexpanded template names.
            expr.Append("@");
            expr.Append(Settings.Variable);
            foreach (TemplateParameterItem item in Settings.TemplateParameters)
            {
                expr.Append(';');
                expr.Append(item.Name);
            }

            expr.Append("@");
            // The first mapping section sends Always parameters to themselves and all others to
            // their "#0" copy.
            foreach (TemplateParameterItem item in Settings.TemplateParameters)
            {
                if (item.Injection == ParameterInjection.Always)
                {
                    expr.Append(item.Name);
                    expr.Append("=");
                    expr.Append(item.Name);
                    expr.Append(';');
                }
                else
                {
                    expr.Append(item.Name);
                    expr.Append("=");
                    expr.Append(item.Name);
                    expr.Append("#0");
                    expr.Append(';');
                }
            }
            expr.Append("@");

            // Each injection gets an association section and then a dissociation section.
            // OnlyAssociation uses "#range" in the first and "#0" in the second, and
            // OnlyDissociation is the reverse. Always parameters appear in neither.
            for (int range = 1; range <= Series.MaxNoInjections; range++)
            {
                foreach (TemplateParameterItem item in Settings.TemplateParameters)
                {
                    switch (item.Injection)
                    {
                        case ParameterInjection.OnlyAssociation:
                            expr.Append(item.Name);
                            expr.Append("=");
                            expr.Append(item.Name);
                            expr.Append("#");
                            expr.Append(range.ToString(CultureInfo.InvariantCulture));
                            expr.Append(';');
                            break;
                        case ParameterInjection.OnlyDissociation:
                            expr.Append(item.Name);
                            expr.Append("=");
                            expr.Append(item.Name);
                            expr.Append("#0");
                            expr.Append(';');
                            break;
                    }
                }

                expr.Append("@");

                foreach (TemplateParameterItem item in Settings.TemplateParameters)
                {
                    switch (item.Injection)
                    {
                        case ParameterInjection.OnlyAssociation:
                            expr.Append(item.Name);
                            expr.Append("=");
                            expr.Append(item.Name);
                            expr.Append("#0");
                            expr.Append(';');
                            break;
                        case ParameterInjection.OnlyDissociation:
                            expr.Append(item.Name);
                            expr.Append("=");
                            expr.Append(item.Name);
                            expr.Append("#");
                            expr.Append(range.ToString(CultureInfo.InvariantCulture));
                            expr.Append(';');
                            break;
                    }
                }
                // No separator follows the last range. With zero injections the loop does not run,
                // and the text ends with the "@" after the first section.
                if (range != Series.MaxNoInjections)
                {
                    expr.Append("@");
                }
            }

            Settings.Expression = expr.ToString();
        }

        /// <summary>
        /// For example, ka with MaxNoInjections 3 expands to ka#0, ka#1, ka#2 and ka#3, while
        /// Always parameters are added unchanged.
        /// </summary>
        private void GenerateExpandedParametersList()
        {
            // Clearing first keeps repeated calls from BeginFit from duplicating entries.
            ExpTemplateParameters.Clear();
            foreach (TemplateParameterItem item in Settings.TemplateParameters)
            {
                if (item.Injection == ParameterInjection.Always)
                {
                    ExpTemplateParameters.Add(item);
                }
                else
                {
                    // The "#0" copy is fixed, starts at "0" and is marked Always, so it is never
                    // expanded further and maps to injection index 0.
                    ExpTemplateParameters.Add(new TemplateParameterItem(item.Name + "#0", ParameterFit.Fixed, false, "0", ParameterFormat.User, item.Unit, ParameterInjection.Always, false));
                    for (int range = 1; range <= Series.MaxNoInjections; range++)
                    {
                        // Copies "#1".."#N" are built from the original item under the new name.
                        ExpTemplateParameters.Add(new TemplateParameterItem(item, item.Name + "#" + range.ToString(CultureInfo.InvariantCulture)));
                    }
                }
            }
        }

        #endregion
    }
}
