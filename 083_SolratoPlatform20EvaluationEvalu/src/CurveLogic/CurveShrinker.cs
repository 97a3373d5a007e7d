/*
 * Reduces a point series to about targetSize points for display by splitting it into equal bins
 * and choosing representative Y values per bin. Input with no more than targetSize points is
 * returned as it is. The default mode keeps the minimum and maximum of each double-width bin in
 * the order they occur, so spikes survive the reduction; the other two modes are marked
 * reference-only. X values are sampled from the original X at every binSize step and paired with
 * the shrunk Y values by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
   public static class CurveShrinker
   {
      public const int TargetSize = 200;
      public const int MaxSizeToKeep = 800;
      public const ShrinkType DefaultShrinkType = ShrinkType.MinAndMaxInSegment;

      public static IEnumerable<Point> CalculateShrunkXyValues(int targetSize, ShrinkType shrinkType, IReadOnlyCollection<Point> points)
      {
         if (points.Count <= targetSize)
         {
            return points;
         }

         var xVals = points.Select(p => (float) p.X).ToList();
         var yVals = points.Select(p => (float) p.Y).ToList();
         List<float> yShrunk = null;
         // Integer division: 1000 points with target 200 give a binSize of 5, and 1099 points also
         // give 5.
         var binSize = points.Count / targetSize;
         switch (shrinkType)
         {
            case ShrinkType.MinAndMaxInSegment:
               // Bins are 2*binSize wide and each yields two values. For 1000 points that is 100
               // bins of 10, giving 200 values.
               yShrunk = GetValuesWithMinMax(xVals, yVals, 0, binSize);
               break;

            case ShrinkType.MaxDifferenceFromMean:
               yShrunk = GetValuesWithMaxDifferenceToMean(yVals, 0, targetSize, binSize);
               break;

            case ShrinkType.PickFirstInEverySegment:
               yShrunk = GetValuesFirstInSegment(yVals, 0, targetSize, binSize);
               break;
         }

         var vals = new List<Point>();
         // yShrunk stays null only when shrinkType matches none of the cases, and the result is
         // then empty.
         if (yShrunk == null)
         {
            return vals;
         }

         var xShrunk = CreateXValues(xVals, binSize, yShrunk);
         // Each Y is paired with X at index i*binSize, not with the X of the point it came from.
         // Take trims any surplus X.
         vals.AddRange(xShrunk.Take(yShrunk.Count).Select((p, i) => new Point(p, yShrunk[i])));
         return vals;
      }

      private static List<float> CreateXValues(List<float> xOrig, int bin, List<float> yValues)
      {
         var xNew = new List<float>();
         var iter = 0;
         int pos = 0;
         while (pos < xOrig.Count)
         {
            xNew.Add(xOrig[pos]);
            iter++;
            pos = iter * bin;
         }

         // Example: 1002 points give binSize 5, so X indices 0 to 1000 yield 201 values, while 101
         // min/max bins yield 202. The last X is added to make up the difference.
         if (yValues.Count > xNew.Count)
         {
            xNew.Add(xOrig.Last());
         }

         return xNew;
      }

      /// <summary>
      ///    Finds min and max value for every segment of the data, and then adds both to the result.
      /// </summary>
      private static List<float> GetValuesWithMinMax(List<float> xOrig, List<float> yOrig, int startPos, int binSize)
      {
         var localBinSize = 2 * binSize;
         var holder = new List<float>();
         var pair = new float[2];
         while (startPos < xOrig.Count)
         {
            GetMinMaxPair(yOrig, startPos, localBinSize, pair);
            holder.Add(pair[0]);
            holder.Add(pair[1]);
            startPos += localBinSize;
         }

         return holder;
      }

      private static void GetMinMaxPair(List<float> yOrig, int startPos, int localBinSize, float[] pair)
      {
         // A bin made only of NaN yields a NaN pair. Elsewhere NaN is skipped, because comparisons
         // with NaN are false.
         if (AreAllValuesNanInRange(yOrig, startPos, localBinSize))
         {
            pair[0] = float.NaN;
            pair[1] = float.NaN;
            return;
         }

         // low and high hold indices, and down and up hold values. The pair is written in index
         // order, so the min and max keep their order in time. On equal indices, such as a
         // one-point or constant bin, up comes first.
         GetMinValue(yOrig, startPos, localBinSize, out var low, out var down);
         GetMaxValue(yOrig, startPos, localBinSize, out var high, out var up);
         if (low < high)
         {
            pair[0] = down;
            pair[1] = up;
            return;
         }

         pair[0] = up;
         pair[1] = down;
      }

      private static bool AreAllValuesNanInRange(IEnumerable<float> yOrig, int startPos, int localBinSize)
      {
         var orig = yOrig.ToList();
         // The last bin may be shorter, so its size is clamped to the elements that remain.
         var size = orig.Count <= startPos + localBinSize ? orig.Count - startPos : localBinSize;
         return orig.GetRange(startPos, size).All(float.IsNaN);
      }

      private static void GetMinValue(IReadOnlyList<float> yOrig, int startPos, int size, out int minPos, out float minVal)
      {
         minVal = float.PositiveInfinity;
         minPos = startPos;
         // Clamping end lets the final partial bin be scanned without running past the list.
         var end = Math.Min(startPos + size, yOrig.Count);
         for (var idx = startPos; idx < end; idx++)
         {
            if (yOrig[idx] < minVal)
            {
               minVal = yOrig[idx];
               minPos = idx;
            }
         }
      }

      private static void GetMaxValue(IReadOnlyList<float> yOrig, int startPos, int size, out int maxPos, out float maxVal)
      {
         maxVal = float.NegativeInfinity;
         maxPos = startPos;
         var end = Math.Min(startPos + size, yOrig.Count);
         for (var idx = startPos; idx < end; idx++)
         {
            if (maxVal < yOrig[idx])
            {
               maxVal = yOrig[idx];
               maxPos = idx;
            }
         }
      }

      /// <summary>
      /// Emits exactly targetSize values. Since binSize*targetSize is never more than the point
      /// count, no bin overruns, and any trailing remainder is ignored.
      /// </summary>
      private static List<float> GetValuesWithMaxDifferenceToMean(IReadOnlyList<float> yOrig, int startPos, int targetSize, int binSize)
      {
         var outList = new List<float>();
         for (var i = 0; i < targetSize; i++)
         {
            outList.Add(GetMaxDifferenceToMeanValue(yOrig, startPos, binSize));
            startPos += binSize;
         }

         return outList;
      }

      /// <summary>
      /// Returns the value farthest from the bin mean. Ties keep the earliest, and if every value
      /// equals the mean the first value is returned.
      /// </summary>
      private static float GetMaxDifferenceToMeanValue(IReadOnlyList<float> yOrig, int startPos, int size)
      {
         var mean = GetMean(yOrig, startPos, size);
         var bestPos = startPos;
         var diff = 0.0f;

         for (var idx = startPos; idx < startPos + size; idx++)
         {
            if (diff < Math.Abs(yOrig[idx] - mean))
            {
               bestPos = idx;
               diff = Math.Abs(yOrig[bestPos] - mean);
            }
         }

         return yOrig[bestPos];
      }

      private static float GetMean(IReadOnlyList<float> yOrig, int startPos, int size)
      {
         var mean = 0.0f;
         for (var idx = startPos; idx < startPos + size; idx++)
         {
            mean += yOrig[idx];
         }

         return mean / size;
      }

      /// <summary>
      /// Takes the first value of each of targetSize bins and ignores any trailing remainder.
      /// </summary>
      private static List<float> GetValuesFirstInSegment(IReadOnlyList<float> yOrig, int startPos, int targetSize, int binSize)
      {
         var holder = new List<float>();
         for (var i = 0; i < targetSize; i++)
         {
            holder.Add(yOrig[startPos]);
            startPos += binSize;
         }

         return holder;
      }

      public enum ShrinkType
      {
         PickFirstInEverySegment, // Only for reference
         MaxDifferenceFromMean,   // Only for reference
         MinAndMaxInSegment,
      }
   }
}
