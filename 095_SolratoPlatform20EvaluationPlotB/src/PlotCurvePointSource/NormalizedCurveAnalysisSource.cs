/*
 * Exposes a curve analysis as a plot column whose values come from the analysis model, while also
 * tracking the column that the analysis is calculated on. That base column is resolved on each
 * access. When an axis was given, it follows that axis setting's current source; otherwise it is
 * the source fixed at construction. Equality and hashing use the analysis name and the resolved
 * base column, so two instances match when they describe the same analysis on the same base.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource
{
    public class NormalizedCurveAnalysisSource : ICurvePointSource
    {
        private readonly ICurveAnalysisSettingsModel _model;
        private readonly ICurvePointSource _sourceCalculationBasedOn;
        /// <summary>
        /// Null when built from a fixed source; in that case SourceBasedOn always returns
        /// _sourceCalculationBasedOn.
        /// </summary>
        private readonly AxisSettingModel _axisSourceCalculationBasedOn;

        protected bool Equals(NormalizedCurveAnalysisSource other)
        {
            return Equals(_model.CurveAnalysisModel.Name, other._model.CurveAnalysisModel.Name) &&
                   Equals(SourceCalculationBasedOn, other.SourceCalculationBasedOn);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((NormalizedCurveAnalysisSource) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplies the analysis name hash by 397 and XORs it with the base source hash,
                // matching the two fields Equals compares; a null base source counts as 0.
                return ((_model.CurveAnalysisModel != null ? _model.CurveAnalysisModel.Name.GetHashCode() : 0)*397) ^ (SourceCalculationBasedOn != null ? SourceCalculationBasedOn.GetHashCode() : 0);
            }
        }

        public static bool operator ==(NormalizedCurveAnalysisSource left, NormalizedCurveAnalysisSource right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(NormalizedCurveAnalysisSource left, NormalizedCurveAnalysisSource right)
        {
            return !Equals(left, right);
        }

        public  ICurvePointSource SourceCalculationBasedOn
        {
            get { return SourceBasedOn(); }
        }

        public bool IsNumeric
        {
            get { return true; }
        }

        public ValueFormatType ValueFormatType
        {
            get { return ValueFormatType.ThreeDigitsFixedPointOrScientific; }
        }

        public NormalizedCurveAnalysisSource(ICurveAnalysisSettingsModel model, AxisSettingModel axisSourceCalculationBasedOn)
        {
            _model = model;
            _axisSourceCalculationBasedOn = axisSourceCalculationBasedOn;
            // Snapshot of the axis source at construction, used later as the fallback when the
            // axis has been switched to a normalized source.
            _sourceCalculationBasedOn = _axisSourceCalculationBasedOn.CurrentSource;
        }
        public NormalizedCurveAnalysisSource(ICurveAnalysisSettingsModel model, ICurvePointSource sourceCalculationBasedOn)
        {
            _model = model;
            _sourceCalculationBasedOn = sourceCalculationBasedOn;
        }



        ICurvePointSource SourceBasedOn()
        {
            if (_axisSourceCalculationBasedOn == null)
            {
                return _sourceCalculationBasedOn;
            }
            // If the axis now shows a normalized analysis column, the snapshot is used instead, so
            // the base is not taken live from that axis.
            if (_axisSourceCalculationBasedOn.CurrentSource is NormalizedCurveAnalysisSource)
            {
                return _sourceCalculationBasedOn;
            }
            return _axisSourceCalculationBasedOn.CurrentSource;
        }

        #region ICurvePointSource Members

        public string Name
        {
            get
            {
                // Any NormalizationType value other than None and Normalized yields an empty name.
                switch (CurveAnalysisModel.Normalize)
                {
                    case NormalizationType.None:
                        return "Original";
                    case NormalizationType.Normalized:
                        return "Normalized";
                }
                return "";
            }
        }

        public ICurveAnalysis CurveAnalysisModel
        {
            get { return _model.CurveAnalysisModel; }
        }

        public object ValueFor(ICurveModel curve)
        {
            if(curve == null)
                throw new ArgumentNullException("curve");
            return _model.CurveAnalysisModel.ValueFor(curve);
        }

        public object ValueForCalculationBase(ICurveModel curve)
        {
            if(curve == null)
                throw new ArgumentNullException("curve");
            // Unlike ValueFor, this reads the resolved base column, so the value reflects the
            // axis's current source at call time.
            return SourceCalculationBasedOn.ValueFor(curve);
        }

        #endregion
    }
}
