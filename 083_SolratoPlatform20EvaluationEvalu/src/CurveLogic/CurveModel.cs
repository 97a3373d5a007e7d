/*
 * Adapts one curve data model into the object the evaluation layer works with. The constructor
 * wraps the raw injections and report points in InjectionsModel and ReportPoints, passes both with
 * the immobilization data into a LigandModel, and binds a Markers view to the shared MarkerModel
 * under the curve's key. Most other properties read straight through to the wrapped data model.
 * Equality and hashing go only by CurveKey, so two instances built separately for the same key
 * compare equal.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    /// <summary>
    /// Provides a view to the base curve (components).
    /// Holds information for ReportPoints calculation.
    /// Basic use of IKey instead of CurveKey from MarkerModel or DAL.
    /// </summary>
    public class CurveModel : IAlignableCurveModel, ICurveModel, IConcentrationTypeModel, IInterpolatedYProvider
    {
        private ICurveDataModel OriginalCurve { get; }
        public IKey CurveKey { get; }

        public CurveModel(Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.ICurveDataModel curve, MarkerModel markerModel)
        {
            // Only the curve is null-checked; markerModel is stored as given, and a null one only
            // surfaces when CurveRelationships or a Markers query dereferences it.
            OriginalCurve = curve ?? throw new ArgumentNullException(nameof(curve));
            MarkerModel = markerModel;
            // Injections receives this instance while the constructor is still running, so
            // CurveKey is still null at that point because it is assigned last.
            Injections = new InjectionsModel(OriginalCurve.InjectionModels, this);
            ReportPoints = new ReportPoints(OriginalCurve.ReportPoints);
            // Built after Injections and ReportPoints because LigandModel keeps both and resolves
            // capture levels through them.
            LigandModel = new LigandModel(curve.ImmobilizationDataModel, Injections, ReportPoints);
            Markers = new Markers(markerModel, OriginalCurve.CurveKey);
            CurveKey = OriginalCurve.CurveKey;
        }

        /// <summary>
        /// The copy shares the same data model and MarkerModel but builds fresh wrappers, so Add on
        /// its ReportPoints does not change the original's list.
        /// </summary>
        public CurveModel(CurveModel curveModel)
            : this(NullCheckValidation(curveModel).OriginalCurve, curveModel.MarkerModel)
        {
        }

        /// <summary>
        /// Needed because the this(...) initializer dereferences curveModel before any constructor
        /// body runs; this turns a null argument into ArgumentNullException instead of a
        /// NullReferenceException.
        /// </summary>
        private static CurveModel NullCheckValidation(CurveModel curve)
        {
            if (curve == null) { throw new ArgumentNullException(nameof(curve)); }

            return curve;
        }

        public override bool Equals(object obj)
        {
            // Any object whose CurveKey matches counts as equal, including other ICurveModel
            // implementations; a non-ICurveModel argument passes null into the key's Equals.
            return CurveKey.Equals((obj as ICurveModel)?.CurveKey);
        }

        public override int GetHashCode()
        {
            return CurveKey.GetHashCode();
        }

        public CurveOrigin CurveOrigin => OriginalCurve.CurveOrigin;
        public string FlowChannelAsString => CurveOrigin.FlowChannel.ToString(CultureInfo.InvariantCulture);
        public string RunNumberAsString => CurveOrigin.RunNumber.ToString(CultureInfo.InvariantCulture);

        public LigandModel LigandModel { get; }
        public InjectionsModel Injections { get; }
        public IEnumerable<IInjectionModel> InjectionModels => OriginalCurve.InjectionModels;
        
        /// <summary>
        /// Returns the Y value of the base curve XYValue interpolation for a given X value.
        /// If x value is null, null is returned instead.
        /// </summary>
        public double? GetInterpolatedY(double? x)
        {
            if (x == null) { return null; }

            // The cast to float loses precision before interpolation, e.g. 0.1 becomes about
            // 0.10000000149.
            return OriginalCurve.XyValues.CalculateInterpolatedY((float)x);
        }

        public string ConcentrationUnitAsString => ConcentrationUnit.ToStringForDisplay();
        public ConcentrationUnitDataModelType ConcentrationUnit => OriginalCurve.ConcentrationUnitDataModel;
        public ReportPoints ReportPoints { get; }
        public Axis Axis => OriginalCurve.Axis;
        public XyValues XyValues => OriginalCurve.XyValues;
        private MarkerModel MarkerModel { get; }
        public ICurveRelationships CurveRelationships => MarkerModel.CurveRelationships;
        public Markers Markers { get; protected set; }
    }
}
