/*
 * Models one fitted EC50 curve, either control or sample, and delegates fitting and evaluation to
 * a helper chosen by normalization mode. In restricted mode the helper is the shared
 * IEc50Evaluation passed to the constructor. In any other mode the helper is a new
 * Ec50StandardCurveModel wrapping this curve. Update must run before the fit-derived values are
 * meaningful, because it rebuilds the helper, re-normalizes, runs a fit if none has been done, and
 * reloads X and Y. Fit parameters, errors and messages are read live from the helper using this
 * curve's index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    public class Ec50CurveModel : CurveAnalysisCurveModelBase
    {
        private bool _isLogarithmic;
        /// <summary>
        /// This is the helper used when normalization is Restricted. It is kept so that
        /// CreateHelper can switch back to it on a later Update.
        /// </summary>
        private readonly IEc50Evaluation _restrictedData;
        private readonly int _curveIndex;

        /// <summary>
        /// This helper is replaced on every CreateHelper call, so all reads below go to whichever
        /// helper matches the most recent normalization mode.
        /// </summary>
        private IEc50Evaluation _calculationHelper;
        public override string Solution { get; }
        public string GroupName { get; }
        protected bool FitStatus => HelperFitMessage == ExpressionMessage.FitSuccessful;
        private ExpressionMessage HelperFitMessage => _calculationHelper.FitExpressionMessage;

        /// <summary>
        /// The inflection point is reported as A1 after a successful fit, or as its log10 in
        /// logarithmic mode.
        /// </summary>
        public override double InflectionPoint => CalculateRelativePotency();

        public double Rhi => _calculationHelper.Rhi(_curveIndex);
        public double Rlo => _calculationHelper.Rlo(_curveIndex);
        public double A2 => _calculationHelper.A2(_curveIndex);

        public double Chi2 => _calculationHelper.Chi2(_curveIndex);
        internal double InfectionPointStandardError => _calculationHelper.InfectionPointStandardError(_curveIndex);
        internal double InfectionPointCrossVariance => _calculationHelper.InfectionPointCrossVariance;

        private double A1 => _calculationHelper.A1(_curveIndex);

        public string ModelUsed => _calculationHelper.ModelUsed;


        /// <summary>
        /// This is the mean of squared residuals between the helper's predictions at X and the
        /// stored Y, paired by index. For example, residuals of 1 and -1 give (1+1)/2 = 1. If there
        /// are no points, 0/0 yields NaN.
        /// </summary>
        internal double CalcMeanSquareError()
        {
            var evaluate = Evaluate().ToArray();
            double sum = 0;
            for (int i = 0; i < evaluate.Length; i++)
            {
                sum += Math.Pow(evaluate[i] - Y[i], 2);
            }

            return sum/evaluate.Length;
        }

        /// <summary>
        /// Returns NaN unless the helper reports a successful fit. In log mode, A1=100 gives 2, and
        /// an A1 that is zero or negative gives -Infinity or NaN from Math.Log10.
        /// </summary>
        private double CalculateRelativePotency()
        {
            if (!FitStatus)
            {
                return Double.NaN;
            }

            if (_isLogarithmic)
            {
                return Math.Log10(A1);
            }
            return A1;
        }


        public override IEnumerable<double> Evaluate(IEnumerable<double> x)
        {
            return _calculationHelper.Evaluate(_curveIndex, x);
        }

        public IEnumerable<double> Evaluate()
        {
            return Evaluate(X);
        }

        /// <summary>
        /// The flag is set before the update so that later InflectionPoint reads use the new scale.
        /// </summary>
        public void Update(NormalizationType normalizeMode, bool isLogarithmic)
        {
            _isLogarithmic = isLogarithmic;
            Update(normalizeMode);
        }

        protected override void UpdateFourParameterModel()
        {
            base.UpdateFourParameterModel();
            // The null-conditional call skips the helper when none has been created yet.
            _calculationHelper?.UpdateModel();
        }

        /// <summary>
        /// The helper is rebuilt first so that the fit-message check below queries the helper for
        /// the new mode. Normalization is changed only when it differs. A fit is forced only if the
        /// helper has not fitted yet. X and Y are reloaded last, from the updated state.
        /// </summary>
        public override void Update(NormalizationType normalizeMode)
        {
            CreateHelper(normalizeMode);

            if (Normalization != normalizeMode)
            {
                UpdateNormalization(normalizeMode);
            }
            if (HelperFitMessage == ExpressionMessage.NoFitPerformed)
            {
                UpdateFourParameterModel();
            }
            var xyData = GetXAndY();
            X = xyData.X;
            Y = xyData.Y;
        }

        /// <summary>
        /// The checks run in a fixed order: a calculation error takes precedence over too little
        /// data, and both take precedence over the range check. An empty string means no problem
        /// was found. Reading this property may trigger a fit through IsEc50OutsideDataRange.
        /// </summary>
        public override string FitMessage
        {
            get
            {
                if (_calculationHelper.FitExpressionMessage.Equals( ExpressionMessage.CalculationError ) )
                {
                    return $"{Name} calculation failed";
                }

                if (_calculationHelper.FitExpressionMessage.Equals( ExpressionMessage.FourUniqueValuesRequired ) )
                {
                    return $"{Name} not enough data";
                }

                if (IsEc50OutsideDataRange)
                {
                    return $"{Name} EC50 value outside data range";
                }

                return "";
            }
        }

        /// <summary>
        /// Compares the raw A1, not its log, against the first and second entries of DataXRange.
        /// For example, a range of [1, 1000] with A1=2000 gives true. A NaN A1 fails both
        /// comparisons and counts as inside.
        /// </summary>
        bool IsEc50OutsideDataRange
        {
            get
            {
                var xRange = DataXRange();
                if (FitExpressionMessage == ExpressionMessage.NoFitPerformed)
                {
                    UpdateFourParameterModel();
                }

                return A1 < xRange[0] || A1 > xRange[1];
            }
        }

        public static Ec50CurveEntity CreateDefaultEntity()
        {
            var entity = new Ec50CurveEntity();
            entity.FourParameterExpression = ExponentialFourParameterExpressionModel.CreateDefaultEntity();
            return entity;
        }

        /// <summary>
        /// The base class is always given NormalizationType.None. The requested mode is set
        /// afterwards, and X and Y are read before that happens.
        /// </summary>
        public Ec50CurveModel( 
            Ec50CurveEntity entity, 
            List<CurveAnalysisData> data,
            string name, 
            bool isLogarithmic, 
            string solution, 
            string groupName, 
            int curveIndex,
            IEc50Evaluation restrictedData, NormalizationType normalized)
            : base( entity, data, name, NormalizationType.None )
        {
            GroupName = groupName;
            _isLogarithmic = isLogarithmic;
            Solution = solution;
            _curveIndex = curveIndex;
            _restrictedData = restrictedData;
            var t = GetXAndY();
            X = t.X;
            Y = t.Y;
            Normalization = normalized;
            CreateHelper(Normalization);
        }

        private void CreateHelper(NormalizationType normalization)
        {
            if (normalization == NormalizationType.Restricted)
            {
                _calculationHelper = _restrictedData;
            }
            else
            {
                _calculationHelper = new Ec50StandardCurveModel(this);
            }
        }
    }
}
