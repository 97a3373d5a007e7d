/*
 * Presents a curve shifted by the alignment held in AlignmentsModel. X alignment moves the XY
 * values, injections and report points, and the Y "zero" alignment offsets the Y values.
 * CurveAlignmentMode selects which of the two apply. XyValues is recomputed on every access from
 * the wrapped curve's values and the current alignments. The static GetAlignedXyValues overloads
 * do the arithmetic through XyValues.VectorizeComputation, which receives a scalar lambda and a
 * Vector<T> lambda that compute the same result.
 */
using System.Numerics;

using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
   public class AlignmentCurveModel : AggregatingCurveModelBase
   {
      private readonly InjectionsModel _injectionsModel;
      private readonly ReportPoints _reportPoints;

      public AlignmentCurveModel(IAlignableCurveModel curveModel, AlignmentsModel alignmentsModel, CurveAlignmentMode curveAlignmentMode)
         : base(curveModel)
      {
         AlignmentsModel = alignmentsModel;
         CurveAlignmentMode = curveAlignmentMode;
         // When X alignment applies, injections and report points are wrapped once here, so they keep
         // reading the current alignment rather than a copy.
         _injectionsModel = IsXAlignment ? new AlignedInjectionsModel(CurveModel.Injections, AlignmentsModel, CurveModel) : CurveModel.Injections;
         _reportPoints = IsXAlignment ? new AlignedReportPoints(CurveModel.ReportPoints, AlignmentsModel, CurveModel) : CurveModel.ReportPoints;
      }

      public AlignmentCurveModel(IAlignableCurveModel curveModel, AlignmentsModel alignmentsModel)
         : this(curveModel, alignmentsModel, CurveAlignmentMode.XAndY)
      {
      }

      protected AlignmentsModel AlignmentsModel { get; private set; }

      private CurveAlignmentMode CurveAlignmentMode { get; set; }

      /// <summary>
      /// X alignment is active only for XAndY and XOnly; in any other mode XAlignment returns 0.
      /// </summary>
      private bool IsXAlignment => CurveAlignmentMode == CurveAlignmentMode.XAndY || CurveAlignmentMode == CurveAlignmentMode.XOnly;

      /// <summary>
      /// Y zero alignment is active only for XAndY and YOnly.
      /// </summary>
      private bool IsYAlignmentZero => CurveAlignmentMode == CurveAlignmentMode.XAndY || CurveAlignmentMode == CurveAlignmentMode.YOnly;

      public override InjectionsModel Injections => _injectionsModel;

      public override ReportPoints ReportPoints => _reportPoints;

      public override XyValues XyValues => AlignedXyValues;

      public float XAlignment
      {
         get
         {
            if (!IsXAlignment)
            {
               return 0;
            }

            return AlignmentsModel.GetXAlignment(CurveModel);
         }
      }

      /// <summary>
      ///    The prefix Zero  emphesises that this Y alignment is not in general a Y alignment but a specific one based on
      ///    PositionY
      /// </summary>
      public float YAlignmentZero
      {
         get
         {
            if (!IsYAlignmentZero)
            {
               return 0;
            }

            return AlignmentsModel.GetYAlignmentZero(CurveModel);
         }
      }

      /// <summary>
      /// Lets subclasses shift a single X value in the same way as XyValues, and it returns the
      /// value unchanged when X alignment is off.
      /// </summary>
      protected float AlignXData(float data)
      {
         return data + XAlignment;
      }

      private XyValues AlignedXyValues
      {
         get
         {
            // Both alignments are read once per access, so the whole vectorized pass uses the same
            // pair of offsets.
            var xAlignment = XAlignment;
            var yAlignment = YAlignmentZero;
            return GetAlignedXyValues(CurveModel.XyValues, xAlignment, yAlignment);
         }
      }

      /// <summary>
      /// Adds constant offsets to every point. Example: x 10 with xAlignment -2.5 gives 7.5, and y
      /// 50 with yAlignmentZero -40 gives 10. The broadcast vectors are built once, outside the
      /// lambdas.
      /// </summary>
      public static XyValues GetAlignedXyValues(XyValues xyValues, float xAlignment, double yAlignmentZero)
      {
         var xAlignmentVector = new Vector<float>(xAlignment);
         var yAlignmentZeroVector = new Vector<double>(yAlignmentZero);
         return XyValues.VectorizeComputation(
            xyValues,
            x => x + xAlignment,
            x => x + xAlignmentVector,
            y => y + yAlignmentZero,
            y => y + yAlignmentZeroVector);
      }

      /// <summary>
      /// Shifts X and rescales Y to a percentage between two reference levels. Example: with
      /// yAlignmentNormZero -10 and yAlignmentNorm -60 the divisor is 50, so y 35 maps to
      /// 100*(35-10)/50 = 50, before the normalized offset is added.
      /// </summary>
      public static XyValues GetAlignedXyValues(
         XyValues xyValues,
         float xAlignment,
         float yAlignment,
         double yAlignmentNormZero,
         double yAlignmentNorm,
         CurveNormalizationZeroMode normalizationZeroMode)
      {
         // If there's no difference in the y alignments, skip the computation and set all y-values to NaN.
         if (System.Math.Abs(yAlignmentNorm - yAlignmentNormZero) < float.Epsilon)
         {
            var xAlignmentVector = new Vector<float>(xAlignment);
            var nanVector = new Vector<double>(double.NaN);
            return XyValues.VectorizeComputation(
               xyValues,
               x => x + xAlignment,
               x => x + xAlignmentVector,
               y => double.NaN,
               y => nanVector);
         }
         else
         {
            // Extra offset added to every Y. With the numbers above and yAlignment 5, it is
            // 100*(5+10)/50 = 30; under SameZeroAsAlignment it is 0.
            var yAlignmentNormalized =
               normalizationZeroMode == CurveNormalizationZeroMode.SameZeroAsAlignment
                  ? 0.0
                  : 100.0 * (yAlignment - yAlignmentNormZero) / (-yAlignmentNorm + yAlignmentNormZero);
            var xAlignmentVector = new Vector<float>(xAlignment);
            // The vector holds the negated zero level, so subtracting it adds the zero level, as
            // the scalar lambda does.
            var yAlignmentZeroVector = new Vector<double>(-yAlignmentNormZero);
            var yNormDenominatorVector = new Vector<double>(-yAlignmentNorm + yAlignmentNormZero);
            var yAlignmentNormalizedVector = new Vector<double>(yAlignmentNormalized);

            return XyValues.VectorizeComputation(
               xyValues,
               // ReSharper disable once RedundantLambdaParameterType
               (float x) => x + xAlignment,
               x => x + xAlignmentVector,
               y => (100.0 * (y - -yAlignmentNormZero) / (-yAlignmentNorm - -yAlignmentNormZero)) + yAlignmentNormalized,
               y => (100.0 * (y - yAlignmentZeroVector) / yNormDenominatorVector) + yAlignmentNormalizedVector);
         }
      }
   }
}
