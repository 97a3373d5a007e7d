/*
 * Fits response against x with a second-degree polynomial and defers that work until the first
 * evaluation. PrepareFit only stores the inputs in a Lazy; the first Calculate runs Fit once and
 * caches its result, and later calls reuse it. When too few points remain or the fit fails, a
 * constant average response is used instead.
 */
using Solrato.BelbeZo;
using Solrato.BelbeZo.Expressions;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
   internal sealed class PositiveControlFitModel : IPositiveControlFitModel
   {
      private System.Lazy<PositiveControlFitModelResults>? _lazyResults;

      public void PrepareFit(double[] xArray, double[] yArray, IReadOnlyList<double?> molarConcentrationsArray)
      {
         _lazyResults = new System.Lazy<PositiveControlFitModelResults>(() => Fit(xArray, yArray, molarConcentrationsArray));
      }

      private static PositiveControlFitModelResults Fit(double[] xArray, double[] yArray, IReadOnlyList<double?> molarConcentrationsArray)
      {
         // Null counts as one of the distinct values; with more than one, only points at the
         // highest non-null concentration are kept, e.g. concentrations 1, 2, 2 keep indexes 1 and
         // 2.
         var distinctMolarConcentrations = molarConcentrationsArray.Distinct().ToArray();
         if (distinctMolarConcentrations.Length > 1)
         {
            var maximumMolarConcentration = distinctMolarConcentrations.Max();
            var maximumMolarConcentrationsIndexes = Enumerable.Range(0, molarConcentrationsArray.Count).Where(i => Equals(molarConcentrationsArray[i], maximumMolarConcentration)).ToArray();

            xArray = maximumMolarConcentrationsIndexes.Select(i => xArray[i]).ToArray();
            yArray = maximumMolarConcentrationsIndexes.Select(i => yArray[i]).ToArray();
         }

         // A quadratic needs three points, so fewer fall back to the mean response.
         if (xArray.Length < 3)
            return new PositiveControlFitModelResults(yArray.Average(y => y));

         var secondDegreePolynomial = new SecondDegreePolynomialFast();
         try
         {
            secondDegreePolynomial.Fit(xArray, yArray);
            return new PositiveControlFitModelResults(secondDegreePolynomial);
         }
         catch (BelbeZoException)
         {
            // ignore
         }

         return new PositiveControlFitModelResults(yArray.Average(y => y));
      }

      public double? Calculate(double x)
      {
         if (_lazyResults == null)
            return null;

         var results = _lazyResults.Value;
         // Averaged results return the same value for every x.
         if (results.SecondDegreePolynomial == null)
            return results.AverageValue;

         try
         {
            return results.SecondDegreePolynomial.Calculate(x);
         }
         catch (BelbeZoException)
         {
            // ignore
         }

         return null;
      }
   }
}
