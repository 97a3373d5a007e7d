/*
 * Holds the quantity name and unit for the X and Y axes. All four are set only through the
 * constructor, and the private setters keep them fixed from outside the class.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
   public class Axis
   {
      public Axis(string quantityX, string unitX, string quantityY, string unitY)
      {
         QuantityX = quantityX;
         UnitX = unitX;
         QuantityY = quantityY;
         UnitY = unitY;
      }

      public string QuantityX { get; private set; }

      public string QuantityY { get; private set; }

      public string UnitX { get; private set; }

      public string UnitY { get; private set; }
   }
}
