/*
 * Wraps an ICurveModel and forwards each property to it, except XyValues, which the supplied
 * callback produces. Equality and hashing use only the wrapped curve model, so two wrappers around
 * the same model count as equal whatever their callbacks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Axis = Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic.Axis;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Allows the experiment method details to lazily extract the xy values from the selected points model (in the current state).
    /// </summary>
    internal sealed class XyValuesCallbackCurveModel : ICurveModel, IEquatable<XyValuesCallbackCurveModel>
    {
        private readonly ICurveModel _curveModel;
        private readonly Func<XyValues> _xyValuesCallback;

        public XyValuesCallbackCurveModel(ICurveModel curveModel, Func<XyValues> xyValuesCallback)
        {
            _curveModel = curveModel;
            _xyValuesCallback = xyValuesCallback;
        }

        public IKey CurveKey => _curveModel.CurveKey;

        public CurveOrigin CurveOrigin => _curveModel.CurveOrigin;

        public string FlowChannelAsString => _curveModel.FlowChannelAsString;

        public string RunNumberAsString => _curveModel.RunNumberAsString;

        public LigandModel LigandModel => _curveModel.LigandModel;

        public InjectionsModel Injections => _curveModel.Injections;

        public ReportPoints ReportPoints => _curveModel.ReportPoints;

        public Axis Axis => _curveModel.Axis;

        /// <summary>
        /// The callback runs on every read and nothing is cached, so the values reflect the state
        /// at the time of the call.
        /// </summary>
        public XyValues XyValues => _xyValuesCallback();

        public CycleEvents CycleEvents => _curveModel.CycleEvents;

        public bool Equals(XyValuesCallbackCurveModel other)
        {
            if (other is null)
            {
                return false;
            }

            // Compares the wrapped models with static object.Equals, which returns true for two
            // null models and otherwise uses the wrapped model's own Equals.
            return ReferenceEquals(this, other) || Equals(_curveModel, other._curveModel);
        }

        public override bool Equals(object obj)
        {
            // this == obj binds to reference equality because obj is typed object. A plain
            // ICurveModel, even the wrapped one, is never equal to the wrapper.
            return this == obj || (obj as XyValuesCallbackCurveModel) is XyValuesCallbackCurveModel objTyped && Equals(objTyped);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, and a null wrapped model hashes to 0.
            return _curveModel?.GetHashCode() ?? 0;
        }

        public static bool operator ==(XyValuesCallbackCurveModel left, XyValuesCallbackCurveModel right)
        {
            // Static object.Equals treats two null operands as equal and one null operand as
            // unequal before calling Equals(object).
            return Equals(left, right);
        }

        public static bool operator !=(XyValuesCallbackCurveModel left, XyValuesCallbackCurveModel right)
        {
            return !Equals(left, right);
        }
    }
}
