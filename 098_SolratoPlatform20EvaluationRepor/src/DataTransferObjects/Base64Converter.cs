/*
 * Encodes doubles and double arrays as Base64 text of their raw eight-byte binary form and decodes
 * them back, so every value round-trips bit for bit with no decimal formatting. The scalar pair
 * goes through BitConverter, and the array pair copies whole blocks with Buffer.BlockCopy into or
 * out of a buffer of eight bytes per element. The nullable wrappers map null to null and otherwise
 * delegate to the scalar pair.
 */
using System;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   /// <summary>
   /// Converts Data to/from Base64 strings
   /// </summary>
   public static class Base64Converter
   {
      public static string DoubleToBase64(double dValue)
      {
         // Bytes follow the machine's byte order, so decoding expects the order used when
         // encoding.
         byte[] byteValue = BitConverter.GetBytes(dValue);
         return Convert.ToBase64String(byteValue);
      }

      public static double Base64ToDouble(string base64Double)
      {
         byte[] doubleByte = Convert.FromBase64String(base64Double);
         return BitConverter.ToDouble(doubleByte, 0);
      }

      public static string DoubleArrayToBase64(double[] dValues)
      {
         // Eight bytes per double: three values give a 24-byte buffer and a 32-character string.
         byte[] bytesValue = new byte[dValues.Length * 8];
         Buffer.BlockCopy(dValues, 0, bytesValue, 0, bytesValue.Length);
         return Convert.ToBase64String(bytesValue);
      }

      public static double[] Base64ToDoubleArray(string base64)
      {
         byte[] arrayBytes = Convert.FromBase64String(base64);
         double[] arrayDoubles = ByteToDoubleArray(arrayBytes);

         return arrayDoubles;
      }

      private static double[] ByteToDoubleArray(byte[] byteArr)
      {
         // Integer division drops trailing bytes that don't fill a double, so 20 bytes give two
         // values and the last four are ignored.
         double[] doubles = new double[byteArr.Length / 8];
         byte[] doubleBytes = new byte[8];
         for (int i = 0; i < doubles.Length; i++)
         {
            Buffer.BlockCopy(byteArr, i * 8, doubleBytes, 0, 8);
            doubles[i] = BitConverter.ToDouble(doubleBytes, 0);
         }

         return doubles;
      }

      public static string NullableDoubleToBase64(double? dValue)
      {
         return dValue == null
            ? null
            : DoubleToBase64(dValue.Value);
      }

      public static double? Base64ToNullableDouble(string base64Double)
      {
         return base64Double == null
            ? null
            : Base64ToDouble(base64Double);
      }

   }
}
