/*
 * Wraps another ICurveModel and forwards every curve property to it, so a subclass overrides only
 * the virtual members it changes: ligand, injections, report points, XY values and markers. The
 * wrapped model is fixed at construction and only subclasses can reach it. Equality and hashing
 * use only CurveKey, so a wrapper counts as equal to any curve model with the same key, including
 * the one it wraps.
 */
using System.Globalization;

using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
   public abstract class AggregatingCurveModelBase : ICurveModel
   {
      protected AggregatingCurveModelBase(ICurveModel curveModel)
      {
         CurveModel = curveModel;
      }

      protected ICurveModel CurveModel { get; }

      public IKey CurveKey => CurveModel.CurveKey;

      public CurveOrigin CurveOrigin => CurveModel.CurveOrigin;

      public string FlowChannelAsString => CurveOrigin.FlowChannel.ToString(CultureInfo.InvariantCulture);

      public string RunNumberAsString => CurveOrigin.RunNumber.ToString(CultureInfo.InvariantCulture);

      public virtual LigandModel LigandModel => CurveModel.LigandModel;

      public virtual InjectionsModel Injections => CurveModel.Injections;

      public string ConcentrationUnitAsString => CurveModel.ConcentrationUnitAsString;

      public ConcentrationUnitDataModelType ConcentrationUnit => CurveModel.ConcentrationUnit;

      public virtual ReportPoints ReportPoints => CurveModel.ReportPoints;

      public Axis Axis => CurveModel.Axis;

      public virtual XyValues XyValues => CurveModel.XyValues;

      public virtual Markers Markers => CurveModel.Markers;

      public override bool Equals(object obj)
      {
         // The two-argument Equals call below resolves to the static object.Equals, which also
         // treats two null keys as equal.
         if (!(obj is ICurveModel other))
         {
            return false;
         }

         return Equals(other.CurveKey, CurveKey);
      }

      public override int GetHashCode()
      {
         return CurveKey.GetHashCode();
      }
   }
}
