/*
 * Holds the outcome of a positive-control fit as either a fitted quadratic or an average response;
 * each constructor sets one and leaves the other null, and callers check the polynomial first.
 */
using Solrato.BelbeZo.Expressions;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
   internal readonly struct PositiveControlFitModelResults
   {
      public SecondDegreePolynomialFast? SecondDegreePolynomial { get; }

      public double? AverageValue { get; }

      public PositiveControlFitModelResults(SecondDegreePolynomialFast secondDegreePolynomial)
      {
         SecondDegreePolynomial = secondDegreePolynomial;
         AverageValue = default;
      }

      public PositiveControlFitModelResults(double? averageValue)
      {
         SecondDegreePolynomial = default;
         AverageValue = averageValue;
      }
   }
}
