/*
 * Widens floats to doubles through decimal so the double keeps the float's decimal digits; a null
 * nullable input stays null.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   internal static class FloatConverter
   {
      // Methods

      public static double ConvertToDoubleKeepPrecision(float floatValue)
      {
         // Float to decimal keeps at most seven significant digits, so 0.1f gives 0.1 rather than
         // 0.100000001490116; NaN, infinities and out-of-range values throw OverflowException.
         return (double) (decimal) floatValue;
      }

      public static double? ConvertToDoubleKeepPrecision(float? nullableFloatValue)
      {
         return nullableFloatValue == null
                ? null
                : ConvertToDoubleKeepPrecision(nullableFloatValue.Value);
      }
   }
}
