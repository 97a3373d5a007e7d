/*
 * Wraps one stored Curve for charting and supplies its values, bounds, dip-warning overlay,
 * injection markers, report points and colour from one of two sources. When OnlineCurveDataBuilder
 * is set, every read comes fresh from that builder. Otherwise data is read from the Curve once,
 * under a lock on it, and cached in private fields. CurveValues is the hub: Bounds, Injections and
 * YValueAt all go through it, and UpdateCurveValuesIfNeeded fills the value and dip-warning caches
 * together. Setting OnlineCurveDataBuilder later switches all reads to it, and the static caches
 * stay as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;
using ChartColor = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon.ChartColor;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    /// <summary>
    /// XValueAlignment and StartAtZeroAlignment read this model's YValueAt and YAtStart through
    /// IAutoScaleSource.
    /// </summary>
    public class CurveModel : IAutoScaleSource
    {
        private readonly Curve _curve;

        /// <summary>
        /// Cached bounds for the static path; filled on the first read of Bounds and kept
        /// afterwards.
        /// </summary>
        private CurveDataBounds _bounds;
        private CurveValuesModel _curveValues;
        /// <summary>
        /// Dip-warning overlay for the static path; null when the curve has no values or no warning
        /// flag is set.
        /// </summary>
        private CurveValuesModel _dipWarningCurveVales;
        /// <summary>
        /// Cached injection markers; null means they are rebuilt on the next read of Injections.
        /// </summary>
        private InjectionMarkerData _injections;

        public Curve Curve => _curve;
        public string Name { get; }
        public SpotModel Spot { get; set; }
        public AxisModel AxisY { get; }
        public AxisModel AxisX { get; }
        public string Tooltip => Name;
        public OnlineCurveDataBuilder OnlineCurveDataBuilder { get; set; }

        public bool IsSensorgram { get; }

        /// <summary>
        /// Online path: computed from the builder's current values on every read, or NoBounds while
        /// the builder is invalid. Static path: computed once from CurveValues and cached, and a
        /// missing or empty Y array gives NoBounds.
        /// </summary>
        public CurveDataBounds Bounds
        {
            get
            {
                if (OnlineCurveDataBuilder != null)
                {
                    if (!OnlineCurveDataBuilder.IsValid)
                    {
                        return CurveDataBounds.NoBounds;
                    }

                    var xValues = OnlineCurveDataBuilder.XValues;
                    var yValues = OnlineCurveDataBuilder.YValues;
                    return new CurveDataBounds(xValues.Min(), yValues.Min(), xValues.Max(), yValues.Max());
                }

                if (_bounds != null)
                {
                    return _bounds;
                }

                var x = CurveValues.XValues;
                var y = CurveValues.YValues;
                if (x == null || y == null || y.Length == 0)
                {
                    _bounds = CurveDataBounds.NoBounds;
                }
                else
                {
                    _bounds = new CurveDataBounds(x.Min(), y.Min(), x.Max(), y.Max());
                }
                return _bounds;
            }
        }

        public bool IsVisible => OnlineCurveDataBuilder?.IsValid ?? true;

        /// <summary>
        /// With a builder, each read copies its X and Y into new arrays, so callers get a snapshot
        /// that later appends do not change. Without one, the lazily built cached model is
        /// returned.
        /// </summary>
        public CurveValuesModel CurveValues
        {
            get
            {
                if (OnlineCurveDataBuilder != null)
                {
                    return new CurveValuesModel(OnlineCurveDataBuilder.XValues.ToArray(), OnlineCurveDataBuilder.YValues.ToArray());
                }

                UpdateCurveValuesIfNeeded();
                return _curveValues;
            }
        }

        /// <summary>
        /// Online: null when the builder has no dip-warning Y values, otherwise a snapshot carrying
        /// the builder's YOffset. Static: the cache filled alongside CurveValues.
        /// </summary>
        public CurveValuesModel DipWarningCurveValues
        {
            get
            {
                if (OnlineCurveDataBuilder != null)
                {
                    if (OnlineCurveDataBuilder.DipWarningYValues == null)
                    {
                        return null;
                    }
                    return new CurveValuesModel(OnlineCurveDataBuilder.YOffset, OnlineCurveDataBuilder.DipWarningXValues.ToArray(), OnlineCurveDataBuilder.DipWarningYValues.ToArray());
                }

                UpdateCurveValuesIfNeeded();
                return _dipWarningCurveVales;
            }
        }

        /// <summary>
        /// Inject data comes from the builder while online and from the Curve otherwise, matching
        /// where CurveValues is read.
        /// </summary>
        private IEnumerable<InjectData> CurrentInjectData => OnlineCurveDataBuilder == null 
            ? _curve.InjectDataCollection 
            : OnlineCurveDataBuilder.InjectDataValues;

        /// <summary>
        /// Rebuilds _injections from the current values. X values are narrowed to float because
        /// XyValues takes float X, and an empty curve gets a marker set with no injections.
        /// </summary>
        private void UpdateInjectionData()
        {
            var values = CurveValues;
            if (values.IsEmpty)
            {
                _injections = InjectionMarkerBuilder.CreateNoInjectsMarkerData();
                return;
            }
            var xyValues = new XyValues(Array.ConvertAll(values.XValues, v => (float) v), values.YValues);

            _injections = InjectionMarkerBuilder.CreateInjectionsMarkerData(xyValues, CurrentInjectData);
        }

        public InjectionMarkerData Injections
        {
            get
            {
                // Online only: the cache is dropped when the count of inject entries differs from
                // the marker count or the builder flags InjectionsUpdated, so new injections show
                // up. On the static path the markers are built once.
                if (OnlineCurveDataBuilder != null && _injections != null)
                {
                    if (OnlineCurveDataBuilder.InjectDataValues.Count != _injections.Markers.Count
                        || OnlineCurveDataBuilder.InjectionsUpdated)
                    {
                        _injections = null;
                    }
                }
                if (_injections == null)
                {
                    UpdateInjectionData();
                }
                return _injections;
            }
        }

        /// <summary>
        /// Report points follow the same source rule as inject data.
        /// </summary>
        public ICollection<ReportPoint> ReportPoints => OnlineCurveDataBuilder == null 
            ? _curve.ReportPoints 
            : OnlineCurveDataBuilder.ReportPoints;

        public ChartColor ChartColor
        {
            get
            {
                return CurveColorProvider.GetCurveColor(Name, Spot, ReferenceFlowCell);
            }
        }

        /// <summary>
        /// Reads the digit right after the first dash that follows "Fc=" in Name. For a name ending
        /// in "Fc=2-1" the substring is "Fc=2-1", the dash is at index 4 and the result is 1. Only
        /// one character is parsed, and null comes back when "Fc=", the dash or a digit is missing.
        /// </summary>
        private int? ReferenceFlowCell
        {
            get
            {
                var start = Name.IndexOf("Fc=", StringComparison.Ordinal);
                if (start < 0)
                {
                    return null;
                }
                var substring = Name.Substring(start);
                var dash = substring.IndexOf('-');
                if (dash < 0)
                {
                    return null;
                }
                int flowCell;
                return int.TryParse(substring.Substring(dash + 1, 1), out flowCell) ? flowCell : null;
            }
        }

        public bool IsValid => OnlineCurveDataBuilder?.IsValid ?? true;

        /// <summary>
        /// Offset used by StartAtZeroAlignment: the builder's YOffset while online, otherwise the
        /// first stored Y value, which is 0 for an empty curve.
        /// </summary>
        public double YAtStart => OnlineCurveDataBuilder?.YOffset ?? CurveValues.YOffset;

        /// <summary>
        /// Takes name, spot, axes and sensorgram kind from the Curve once. Spot stays null when the
        /// curve has none, and a missing axis type passes null type and unit to the provider.
        /// </summary>
        public CurveModel(Curve curve)
        {
            _curve = curve;
            Name = curve.CurveName;
            if (curve.Spot != null)
            {
                Spot = new SpotModel(curve.Spot);
            }
            IsSensorgram = curve.CurveType == CurveType.Sensorgram
                || curve.CurveType == CurveType.SensorgramReferenceSubtracted
                || curve.CurveType == CurveType.SensorgramOther;
            AxisY = AxisModelProvider.GetAxisModel(curve.AxisTypeY?.Type, curve.AxisTypeY?.Unit);
            AxisX = AxisModelProvider.GetAxisModel(curve.AxisTypeX?.Type, curve.AxisTypeX?.Unit);
        }

        /// <summary>
        /// Fills _curveValues and _dipWarningCurveVales at most once, and a non-null _curveValues
        /// marks the work as done. The Curve is read inside lock(_curve) so its values and
        /// dip-warning flags are taken together. The overlay is then built from the copied values
        /// outside the lock.
        /// </summary>
        private void UpdateCurveValuesIfNeeded()
        {
            if (_curveValues != null)
            {
                return;
            }
            int[] dipWarningValues;
            XyValues values;
            lock (_curve)
            {
                if (_curve.NumberOfValues() == 0)
                {
                    _curveValues = new CurveValuesModel();
                    _dipWarningCurveVales = null;
                    return;
                }
                values = _curve.CreateXyValues();
                _curveValues = new CurveValuesModel(values);
                // An explicit dip-warning list wins; otherwise the Curve computes one flag per X
                // value.
                var hasDipWarningList = _curve.DipWarningList.Count > 0;
                if (hasDipWarningList)
                {
                    dipWarningValues = _curve.DipWarningList.ToArray();
                }
                else
                {
                    dipWarningValues = _curve.GetDipWarningsValues(values.XValues.Count);
                }
            }
            _dipWarningCurveVales = CreateDipWarningCurveValues(values, dipWarningValues);
        }

        /// <summary>
        /// Keeps only the points flagged in dipWarningValues and adds a NaN point at the first
        /// unflagged X after each run, separating runs. Example: flags [0,1,1,0,0,1] over X 0..5
        /// give (1,y1), (2,y2), (3,NaN), (5,y5) with length 4. Index i reads xValues[i] and
        /// yValues[i], so the flag array must not be longer than the values. Returns null when no
        /// flag is set; otherwise the result carries the curve's first Y as YOffset, the same
        /// offset the main curve gets.
        /// </summary>
        public static CurveValuesModel CreateDipWarningCurveValues(XyValues values, int[] dipWarningValues)
        {
            var firstYValue = 0.0;
            var xValues = values.XValues.ToArray();
            var yValues = values.YValues.ToArray();
            var newXInterleaved = new double[dipWarningValues.Length];
            var newYInterleaved = new double[dipWarningValues.Length];
            var newLength = 0;
            var isPreviousValueDipWarning = false;
            if (yValues.Length != 0)
            {
                firstYValue = yValues[0];
            }
            for (var i = 0; i < dipWarningValues.Length; i++)
            {
                if (dipWarningValues[i] != 0)
                {
                    newXInterleaved[newLength] = xValues[i];
                    newYInterleaved[newLength++] = yValues[i];
                    isPreviousValueDipWarning = true;
                }
                else
                {
                    if (isPreviousValueDipWarning)
                    {
                        isPreviousValueDipWarning = false;
                        newXInterleaved[newLength] = xValues[i];
                        newYInterleaved[newLength++] = double.NaN;
                    }
                    // else do nothing
                }
            }
            if (newLength == 0)
            {
                return null;
            }
            return new CurveValuesModel(firstYValue, newXInterleaved, newYInterleaved, newLength);
        }

        public double YValueAt(double xValue)
        {
            return CurveValues.YValueAt(xValue);
        }

        /// <summary>
        /// Online: forwarded to the builder in both directions. Static: the getter returns Bounds
        /// and the setter has no effect.
        /// </summary>
        public CurveDataBounds IncrementalDataBounds
        {
            get
            {
                if (OnlineCurveDataBuilder != null)
                {
                    return OnlineCurveDataBuilder.IncrementalDataBounds;
                }
                return Bounds;
            }
            set
            {
                if (OnlineCurveDataBuilder != null)
                {
                    OnlineCurveDataBuilder.IncrementalDataBounds = value;
                }
            }
        }
    }
}
