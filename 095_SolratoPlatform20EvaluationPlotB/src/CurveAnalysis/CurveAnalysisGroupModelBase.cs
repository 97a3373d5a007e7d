/*
 * Base model for one curve group in a curve analysis. It wraps an ICurveGroupModel and a list of
 * result models, and each result model pairs a control curve with a sample curve. Selection is
 * read from and written to the wrapped group model. A min/max LimitRange is computed on first read
 * through a virtual hook and cached; new data or a normalization change clears the cache before
 * the result models refresh. Point lookups ask the result models in list order.
 * CalculateMedianLimits merges per-curve limit ranges into one range.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.BelbeZo.Statistics;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public abstract class CurveAnalysisGroupModelBase : ICurveAnalysisPointSource
    {
        private readonly ICurveGroupModel _curveGroupModel;
        /// <summary>
        /// Cached limit range; null means it is recomputed on the next read through GetMinMax.
        /// </summary>
        private LimitRange _minMax;

        protected NormalizationType NormalizationMode { get; private set; } = NormalizationType.None;
        protected RelativePotencyType RelativePotencyType { get; private set; }
        public CurveAnalysisMissingData MissingData { get; }
        public virtual string Name => "";
        public string GroupKey => _curveGroupModel.GroupKey;

        /// <summary>
        /// Reading goes through GetMinMax, so a read fills the cache; assigning null clears it.
        /// </summary>
        protected LimitRange MinMax
        {
            get => GetMinMax;
            set => _minMax = value;
        }

        /// <summary>
        /// Computes on first read and stores the result; if the override returns null, it is
        /// recomputed on every read.
        /// </summary>
        public LimitRange GetMinMax => _minMax ?? (_minMax = CalculateMinMaxLimit());

        protected void ForceNewMinMaxCalculation()
        {
            MinMax = null;
        }

        /// <summary>
        /// Default meaning no known limits; subclasses override to supply a real range.
        /// </summary>
        protected virtual LimitRange CalculateMinMaxLimit()
        {
            return new LimitRange(double.NaN, double.NaN);
        }

        /// <summary>
        /// Builds one range per entry of AllUniqueCurveModels, each filled through the out
        /// parameter of CalculateMinMaxAsymptot; gives an empty list when there are no valid
        /// curves.
        /// </summary>
        protected List<LimitRange> CalculateMinMaxLimits()
        {
            if (AllUniqueCurveModels.Any() == false)
            {
                return new List<LimitRange>();
            }

            var limitsList = new List<LimitRange>();
            foreach (var curveModel in AllUniqueCurveModels)
            {
                curveModel.CalculateMinMaxAsymptot(out var limits);
                limitsList.Add(limits);
            }

            return limitsList;
        }

        /// <summary>
        /// The NotNull attributes are annotations only; nothing here checks the arguments.
        /// </summary>
        protected CurveAnalysisGroupModelBase([NotNull] RelativePotencyType relativePotencyType,
                                              [NotNull] ICurveGroupModel curveGroupModel,
                                              CurveAnalysisMissingData missingData,
                                              [NotNull] List<CurveAnalysisResultModelBase> resultModels)
        {
            RelativePotencyType = relativePotencyType;
            _curveGroupModel = curveGroupModel;
            MissingData = missingData;
            ResultModels = resultModels;
        }

        public bool ConnectedTo(ICurveGroupModel curveGroupModel)
        {
            // The match depends on the Equals implementation of the wrapped group model.
            return _curveGroupModel.Equals(curveGroupModel);
        }

        public bool IsSelected
        {
            get => _curveGroupModel.IsSelected;
            set => _curveGroupModel.IsSelected = value;
        }

        /// <summary>
        /// Order matters: the cache is cleared first, then every result model refreshes its curves,
        /// and only then does Update store the settings, so an overriding Update sees refreshed
        /// curves.
        /// </summary>
        public virtual void UpdateAfterNewData(NormalizationType normalize, RelativePotencyType relativePotencyType)
        {
            ForceNewMinMaxCalculation();
            ResultModels.ForEach(r => { r.UpdateAfterNewData(); });
            Update(normalize, relativePotencyType);
        }

        public virtual void Update(NormalizationType normalize, RelativePotencyType relativePotencyType)
        {
            NormalizationMode = normalize;
            RelativePotencyType = relativePotencyType;
        }


        public virtual void Update()
        {
        }

        public double? ValueFor(ICurveModel curve)
        {
            // FirstOrDefault stops at the first result model whose value is neither null nor NaN;
            // for example, if the first gives NaN and the second gives 2.5, the result is 2.5, and
            // null if none qualifies.
            return ResultModels.Select(g => g.ValueFor(curve)).FirstOrDefault(v =>
                                                                                   v != null && double.IsNaN(v.Value) ==
                                                                                   false);
        }

        /// <summary>
        /// Same first-usable-value rule as ValueFor, applied to EvaluateFor.
        /// </summary>
        public double? EvaluateFor(ICurveModel curve)
        {
            return ResultModels.Select(g => g.EvaluateFor(curve))
                .FirstOrDefault(v => v != null && double.IsNaN(v.Value) == false);
        }

        public virtual double? EvaluateCommonSlopeFor(ICurveModel curve)
        {
            return null;
        }

        public virtual string FitMessage => "";
        public List<CurveAnalysisResultModelBase> ResultModels { get; }

        /// <summary>
        /// Gives control curves first, then sample curves, and drops invalid ones. Distinct runs
        /// within each list only, so a curve model that is a control in one result and a sample in
        /// another appears twice.
        /// </summary>
        public virtual List<CurveAnalysisCurveModelBase> AllUniqueCurveModels
        {
            get
            {
                if (ResultModels.Any() == false)
                {
                    return new List<CurveAnalysisCurveModelBase>();
                }

                var curveModelList = new List<CurveAnalysisCurveModelBase>();

                curveModelList.AddRange(ResultModels.Select(r => r.ControlCurve).Where(c => c.IsValid).Distinct());
                curveModelList.AddRange(ResultModels.Select(r => r.SampleCurve).Where(c => c.IsValid).Distinct());

                return curveModelList;
            }
        }

        /// <summary>
        /// Clears the cached range and prepares each result's curves for the new mode, then passes
        /// the current absolute limits to every result model.
        /// </summary>
        public void PrepeareNormalizationModeChange(NormalizationType normalize)
        {
            ForceNewMinMaxCalculation();
            ResultModels.ForEach(r => { r.PrepeareForUpdate(normalize); });

            ResultModels.ForEach(r => { r.SetLimits(new LimitRange(AbsoluteLowerLimit, AbsoluteUpperLimit)); });
        }

        public virtual double LowerLimit { get; protected set; }
        public virtual double UpperLimit { get; protected set; }
        public virtual double AbsoluteLowerLimit { get; protected set; }
        public virtual double AbsoluteUpperLimit { get; protected set; }

        /// <summary>
        /// The base rejects every value and returns false; subclasses that support editable limits
        /// override these four methods.
        /// </summary>
        public virtual bool ValidateAndSetLowerLimit(double value)
        {
            return false;
        }

        public virtual bool ValidateAndSetUpperLimit(double value)
        {
            return false;
        }

        public virtual bool ValidateAndSetAbsoluteLowerLimit(double value)
        {
            return false;
        }

        public virtual bool ValidateAndSetAbsoluteUpperLimit(double value)
        {
            return false;
        }

        /// <summary>
        /// Takes the median of the non-NaN lowers and, separately, of the non-NaN uppers; for
        /// example (0,100), (1,NaN), (4,90), (NaN,120) gives lowers [0,1,4] and uppers
        /// [100,90,120], so the result is (1,100). It gives NaN,NaN when the list is empty or
        /// either side has only NaN values.
        /// </summary>
        protected static LimitRange CalculateMedianLimits(List<LimitRange> limits)
        {
            if (limits.Any() == false)
            {
                return new LimitRange(double.NaN, double.NaN);
            }

            var lowers = limits.Select(l => l.Lower).Where(l => !double.IsNaN(l)).ToArray();
            var uppers = limits.Select(l => l.Upper).Where(l => !double.IsNaN(l)).ToArray();

            if (lowers.Any() == false || uppers.Any() == false)
            {
                return new LimitRange(double.NaN, double.NaN);
            }

            return new LimitRange(lowers.Median(), uppers.Median());
        }
    }
}
