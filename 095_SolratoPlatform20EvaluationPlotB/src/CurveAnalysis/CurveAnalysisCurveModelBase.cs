/*
 * Holds one curve's measured points and fits a four-parameter exponential model to them on log10
 * X, then exposes the fitted parameters and evaluators to plotting and export code. The
 * constructor drops points with X at or below zero and copies each raw Y into ResponseOut. When
 * normalization is requested, it normalizes the data and refits. Normalizing first restores raw
 * responses and fits them, then rescales every point to 0–100 using the fitted asymptotes, or the
 * included responses' minimum and maximum if that fit fails, and then fits again. Parameter
 * getters return NaN unless the latest fit succeeded, and subclasses supply Evaluate, the X range
 * and the remaining statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public abstract class CurveAnalysisCurveModelBase : ICurveAnalysisPointSource
    {
        protected const double XRangeIncreaseFactor = 0.01;
        public abstract string FitMessage { get; }
        public abstract IEnumerable<double> Evaluate(IEnumerable<double> x);

        protected bool Equals(CurveAnalysisCurveModelBase other)
        {
            return string.Equals(Name, other.Name);
        }

        /// <summary>
        /// Two models are equal when they share runtime type and Name; data and fit state are not
        /// compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((CurveAnalysisCurveModelBase) obj);
        }

        /// <summary>
        /// A null Name hashes to 0, consistent with Equals, where two null names compare equal.
        /// </summary>
        public override int GetHashCode()
        {
            if (Name == null)
                return 0;
            return Name.GetHashCode();
        }

        /// <summary>
        /// Static object.Equals handles null operands before calling the override, so two null
        /// references are equal and null never equals a model.
        /// </summary>
        public static bool operator ==(CurveAnalysisCurveModelBase left, CurveAnalysisCurveModelBase right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(CurveAnalysisCurveModelBase left, CurveAnalysisCurveModelBase right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Builds a new collection on each access from every retained point, included or not.
        /// </summary>
        public IEnumerableCurveModelCollection DataCurves
        {
            get
            {
                return new EnumerableCurveModelCollection(Data.Select(d => d.CurveModel));
            }
        }

        protected List<CurveAnalysisData> Data { get; }
        /// <summary>
        /// The constructor sets X and Y to empty arrays, and NoOfIncludedDataPoints reads X.Length,
        /// so it counts only what a subclass assigns to X.
        /// </summary>
        public double[] X { get; protected set; }
        internal double[] Y { get; set; }
        /// <summary>
        /// Fit and UpdateAfterNewData replace this with a default-option model, so the curve
        /// entity's fit options apply only to the instance built in the constructor.
        /// </summary>
        protected ExponentialFourParameterExpressionModel FourParameterModel { get; private set; }
        public ExpressionMessage FitExpressionMessage => FourParameterModel.Message;
        internal bool FitStatus => FitExpressionMessage == ExpressionMessage.FitSuccessful;

        /// <summary>
        /// Rhi and Rlo are the fitted asymptotes; NormalizeTo maps the lower of the two to 0 and
        /// the higher to 100.
        /// </summary>
        internal double Rhi => FitStatus ? FourParameterModel.GetParameter(0, "Rhi").Value : double.NaN;

        internal double Rlo => FitStatus ? FourParameterModel.GetParameter(0, "Rlo").Value : double.NaN;

        internal double A2 => FitStatus ? FourParameterModel.GetParameter(0, "A2").Value : double.NaN;

        internal double Chi2 => Chi2WithZeroHandling();

        /// <summary>
        /// Standard error of A1 as fitted, in log10 X units, whereas A1 below is converted back to
        /// linear X.
        /// </summary>
        internal double InfectionPointStandardError => FitStatus ? FourParameterModel.GetParameter(0, "A1").StandardError : double.NaN;

        /// <summary>
        /// The model is fitted against log10 X, so 10 raised to A1 gives the original X scale; a
        /// fitted A1 of 2 yields 100.
        /// </summary>
        internal double A1 => FitStatus ? Math.Pow(10, FourParameterModel.GetParameter(0, "A1").Value) : double.NaN;

        private double Chi2WithZeroHandling()
        {
            if (!FitStatus) return double.NaN;
            // Four included points for four parameters leave no residual degrees of freedom, so no
            // Chi2 is reported.
            if (NoOfIncludedDataPoints == 4) return double.NaN;
            return FourParameterModel.Chi2;
        }

        public IEnumerable<double> ResponseOut => Data.Select(d => d.ResponseOut);

        /// <summary>
        /// True when at least one point has positive X, whether or not it is included.
        /// </summary>
        public bool IsValid => Data.Any();

        public int NoOfIncludedDataPoints => X.Length;

        public string Name { get; }

        public virtual string Solution => Name;

        protected NormalizationType Normalization { get; set; }

        public virtual void Update(NormalizationType normalizeMode)
        {
        }

        internal virtual void PrepeareForUpdate(NormalizationType normalizeMode)
        {
        }

        /// <summary>
        /// The base range spans included data X and ignores useCommonSlope; subclasses may override
        /// it.
        /// </summary>
        public virtual List<double> XRange(bool useCommonSlope)
        {
            return DataXRange();
        }

        protected List<double> DataXRange()
        {
            // With no included points both bounds are NaN, which LimitXUsingMinMaxY treats as no
            // limit.
            if (!Data.Any(d => d.IsIncluded))
                return new List<double> { double.NaN, double.NaN };
            var min = Data.Where(d => d.IsIncluded).Select(d => d.DataPoint.X).Min();
            var max = Data.Where(d => d.IsIncluded).Select(d => d.DataPoint.X).Max();
            return new List<double> { min, max };
        }

        protected CurveAnalysisCurveModelBase(CurveAnalysisCurveEntity curveEntity, List<CurveAnalysisData> data, string name, NormalizationType normalized)
        {
            Normalization = normalized;
            Name = name;
            // Points with X at or below zero are dropped because the fit works on log10 X.
            Data = ValidData(data);
            X = new double[0];
            Y = new double[0];
            Data.ForEach(d => d.ResponseOut = d.DataPoint.Y);
            // Uses the entity's saved fit options when present, otherwise defaults.
            var fitOptions = curveEntity.FourParameterExpression ?? ExponentialFourParameterExpressionModel.CreateDefaultEntity();
            FourParameterModel = new ExponentialFourParameterExpressionModel(fitOptions);
            // Must run after Data and the model are set, because normalizing fits the data.
            NormalizeData();
        }

        internal void UpdateAfterNewData()
        {
            CreateNewFourParameterModel();
        }

        private void CreateNewFourParameterModel()
        {
            var fitOptions = ExponentialFourParameterExpressionModel.CreateDefaultEntity();
            FourParameterModel = new ExponentialFourParameterExpressionModel(fitOptions);
        }

        /// <summary>
        /// Returns the current response, normalized or raw, of the first point whose curve model
        /// equals the given one, or null when none matches.
        /// </summary>
        public double? ValueFor(ICurveModel curve)
        {
            var match = Data.FirstOrDefault(d => d.CurveModel.Equals(curve));
            return match?.ResponseOut;
        }

        /// <summary>
        /// An empty Evaluate result yields 0 from FirstOrDefault, not null.
        /// </summary>
        public double? EvaluateFor(ICurveModel curve)
        {
            var match = Data.FirstOrDefault(d => d.CurveModel.Equals(curve));
            if (match == null)
                return null;
            return Evaluate(new List<double> { match.DataPoint.X }).FirstOrDefault();
        }

        /// <summary>
        /// Base curves have no common-slope fit; these defaults return null and an empty sequence,
        /// so the export skips such curves.
        /// </summary>
        public virtual double? EvaluateCommonSlopeFor(ICurveModel curve)
        {
            return null;
        }

        public virtual IEnumerable<double> EvaluateWithCommonSlope(IEnumerable<double> x)
        {
            return new double[0];
        }

        /// <summary>
        /// Each access creates a new adapter; this one delegates to Evaluate, CommonSlopeEvaluator
        /// to EvaluateWithCommonSlope.
        /// </summary>
        public ICurveAnalysisEvaluator Evaluator => new EvaluatorAdapter(this);

        public ICurveAnalysisEvaluator CommonSlopeEvaluator => new CommonSlopeEvaluatorAdapter(this);

        /// <summary>
        /// Discards any normalization by restoring raw Y, then refits.
        /// </summary>
        public void ResetDataAndUpdateFourParameterModel()
        {
            Data.ForEach(d => d.ResponseOut = d.DataPoint.Y);
            UpdateFourParameterModel();
        }

        class EvaluatorAdapter : ICurveAnalysisEvaluator
        {
            readonly CurveAnalysisCurveModelBase _model;

            public EvaluatorAdapter(CurveAnalysisCurveModelBase model)
            {
                _model = model;
            }

            public IEnumerable<double> Evaluate(IEnumerable<double> x)
            {
                return _model.Evaluate(x);
            }
        }

        class CommonSlopeEvaluatorAdapter : ICurveAnalysisEvaluator
        {
            readonly CurveAnalysisCurveModelBase _model;

            public CommonSlopeEvaluatorAdapter(CurveAnalysisCurveModelBase model)
            {
                _model = model;
            }

            public IEnumerable<double> Evaluate(IEnumerable<double> x)
            {
                return _model.EvaluateWithCommonSlope(x);
            }
        }

        /// <summary>
        /// NaN defaults for statistics that only some subclasses compute.
        /// </summary>
        public virtual double Slope => double.NaN;

        public virtual double R2 => double.NaN;

        internal virtual double XAverage => double.NaN;

        internal virtual double YAverage => double.NaN;

        internal virtual double Lrsd => double.NaN;

        internal virtual double InterceptSd => double.NaN;

        internal virtual double SlopeSd => double.NaN;

        internal virtual double CommonSlope => double.NaN;

        internal virtual double XAlmostVariance => double.NaN;


        /// <summary>
        /// Only the Normalized setting changes the data; other settings keep the raw ResponseOut
        /// set by the constructor.
        /// </summary>
        internal void NormalizeData()
        {
            if (Normalization == NormalizationType.Normalized)
                UpdateNormalization(Normalization);
        }

        /// <summary>
        /// Resetting to raw Y first means repeated calls never normalize already normalized values;
        /// the final fit uses whatever ResponseOut then holds.
        /// </summary>
        protected void UpdateNormalization(NormalizationType type)
        {
            Data.ForEach(d => d.ResponseOut = d.DataPoint.Y);
            // y holds raw included responses here and serves as the fallback range if the fit
            // fails.
            var y = ValidY();
            if (type == NormalizationType.Normalized)
                DoNormalize(y);
            UpdateFourParameterModel();
            Normalization = type;
        }

        protected void DoNormalize(double[] y)
        {
            if (!y.Any())
                return;
            // Fits the raw data first, because the asymptotes that define the 0–100 scale come
            // from that fit.
            ResetDataAndUpdateFourParameterModel();

            // Example: Rlo 20 and Rhi 220 map a response of 120 to 50 and 220 to 100.
            if (FitExpressionMessage == ExpressionMessage.FitSuccessful)
                Normalize(Rlo, Rhi);
            else
                Normalize(y.Min(), y.Max());
        }

        public virtual LimitRange DefaultLimits()
        {
            return new LimitRange(double.NaN, double.NaN);
        }

        internal XyData GetXAndY()
        {
            // X is returned without the log transform, and only included points contribute, each
            // with its current ResponseOut.
            var dataList = Data.Where(d => d.IsIncluded).ToList();
            var yArray = dataList.Select(d => d.ResponseOut).ToArray();
            return new XyData(dataList.Select(d => d.DataPoint.X).ToArray(), yArray);
        }

        protected virtual void UpdateFourParameterModel()
        {
            Fit();
        }

        /// <summary>
        /// Rescales every retained point from its raw Y, included or not, so normalization never
        /// compounds.
        /// </summary>
        internal void Normalize(double leftY, double rightY)
        {
            Data.ForEach(d => d.ResponseOut = Normalize(d.DataPoint.Y, leftY, rightY));
        }

        private static double Normalize(double y, double leftY, double rightY)
        {
            return NormalizeTo(y, leftY, rightY, 0, 100);
        }

        private static double NormalizeTo(double y, double leftY, double rightY, double wantedMinY, double wantedMaxY)
        {
            var diffY = Math.Abs(rightY - leftY);
            var wantedDiffY = Math.Abs(wantedMaxY - wantedMinY);
            // Equal bounds would divide by zero, so y is returned unchanged.
            if (diffY <= double.Epsilon)
                return y;
            // The lower bound always maps to wantedMinY: with leftY 220 and rightY 20, y 120
            // becomes 100*(120-20)/200 + 0 = 50.
            return rightY >= leftY
                ? (wantedDiffY * (y - leftY) / diffY) + wantedMinY
                : (wantedDiffY * (y - rightY) / diffY) + wantedMinY;
        }

        public static double[] LogX(List<double> x)
        {
            return x.Select(Math.Log10).ToArray();
        }

        public static double[] XArray(List<double> x)
        {
            return x.ToArray();
        }

        public static List<CurveAnalysisData> ValidData(List<CurveAnalysisData> data)
        {
            return data.Where(v => v.DataPoint.X > 0).ToList();
        }

        public static double[] XLogFromData(List<CurveAnalysisData> data)
        {
            return ValidData(data).Select(d => Math.Log10(d.DataPoint.X)).ToArray();
        }

        /// <summary>
        /// Keeps only x inside the curve's X range; if either bound is NaN the list is returned
        /// unfiltered.
        /// </summary>
        public List<double> LimitXUsingMinMaxY(List<double> x, bool useCommonSlope)
        {
            var range = XRange(useCommonSlope);
            if (range.All(v => !double.IsNaN(v)))
            {
                x = x.Where(v => v >= range[0] && v <= range[1]).ToList();
            }
            return x;
        }

        /// <summary>
        /// Returns true only for fitted asymptotes, ordered low to high; otherwise the range comes
        /// from included responses, or is NaN when there are none.
        /// </summary>
        public bool CalculateMinMaxAsymptot(out LimitRange minMax)
        {
            var yArray = ValidY();
            if (!yArray.Any())
            {
                minMax = new LimitRange(double.NaN, double.NaN); 
                return false;
            }
            var minY = yArray.Min();
            var maxY = yArray.Max();
            // Fits lazily only when no fit has been attempted; an earlier failed fit is not
            // retried.
            if (FitExpressionMessage == ExpressionMessage.NoFitPerformed)
                Fit();
            if (FitExpressionMessage != ExpressionMessage.FitSuccessful)
            {
                minMax = new LimitRange(minY - double.Epsilon, maxY + double.Epsilon);
                return false;
            }
            minY = Math.Min(Rhi, Rlo);
            maxY = Math.Max(Rhi, Rlo);
            minMax = new LimitRange(minY, maxY);
            return true;
        }

        protected double[] ValidY()
        {
            return Data.Where(d => d.IsIncluded).ToList().Select(d => d.ResponseOut).ToArray();
        }

        private void Fit()
        {
            // The model is replaced even when no points are included, so an earlier fit result
            // never survives a refit.
            CreateNewFourParameterModel();
            var dataXAndY = GetXAndY();
            // ValidData guarantees positive X, so these logs are finite.
            var xArray = dataXAndY.X.Select(Math.Log10).ToArray();
            if (!xArray.Any())
                return;
            CustomExpressionCurveData[] curvesData = { new CustomExpressionCurveData(xArray, dataXAndY.Y) };
            FourParameterModel.Fit(curvesData);
        }

        /// <summary>
        /// Takes linear X and converts it to log10 to match the fit; returns an empty sequence when
        /// the fit did not succeed.
        /// </summary>
        internal IEnumerable<double> EvaluateFourParameterModel(IEnumerable<double> x)
        {
            if (!FitStatus)
                return new List<double>();
            return CalculateY(LogX(x.ToList()), FourParameterModel, 0);
        }

        internal static IEnumerable<double> CalculateY(double[] xArray, ExponentialFourParameterExpressionModel model, int index)
        {
            if (model.Message != ExpressionMessage.FitSuccessful)
                return new List<double>();
            // Non-finite x, such as log10 of zero, is withheld from the model and reported as NaN
            // in its original position.
            var indexesForMissingValue = new List<int>();
            var valueList = new List<double>();

            for (var i = 0; i < xArray.Length; i++)
            {
                if (double.IsNaN(xArray[i]) || double.IsInfinity(xArray[i]))
                    indexesForMissingValue.Add(i);
                else
                    valueList.Add(xArray[i]);
            }

            var yValues = new double[0];
            if (valueList.Any())
                yValues = model.Calculate(index, valueList.ToArray());
            var resultList = new List<double>();
            var validIndex = 0;
            // Example: xArray [1, -Infinity, 2] sends [1, 2] to the model and returns [y1, NaN,
            // y2]; this relies on Calculate returning one value per input.
            for (var i = 0; i < xArray.Length; i++)
            {
                if (indexesForMissingValue.Contains(i))
                    resultList.Add(double.NaN);
                else
                {
                    resultList.Add(yValues[validIndex]);
                    validIndex++;
                }
            }
            return resultList;
        }

        public virtual double InflectionPoint => double.NaN;
    }


    class XyData
    {
        internal XyData(double[] x, double[] y)
        {
            X = x;
            Y = y;
        }

        internal double[] X { get; }

        internal double[] Y { get; }
    }
}
