/*
 * Carries the start, center and end points as X/Y doubles but serializes each coordinate only
 * through its paired Base64 string property. The plain doubles are not DataMembers, so the data
 * contract serializer skips them; on deserialization each Base64 setter decodes into its double.
 * Because Base64Converter stores the raw eight bytes, every value survives exactly, NaN and
 * infinities included.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   [DataContract]
   public class ReportEpitopeBinning
   {
      #region Properties

      public double StartPointX { get; set; }

      /// <summary>
      /// The getter encodes on every read; the setter throws FormatException for text that isn't
      /// Base64 and ArgumentException when it decodes to fewer than eight bytes.
      /// </summary>
      [DataMember]
      public string StartPointXBase64
      {
         get { return Base64Converter.DoubleToBase64(StartPointX); }
         set { StartPointX = Base64Converter.Base64ToDouble(value); }
      }

      public double StartPointY { get; set; }

      [DataMember]
      public string StartPointYBase64
      {
         get { return Base64Converter.DoubleToBase64(StartPointY); }
         set { StartPointY = Base64Converter.Base64ToDouble(value); }
      }

      public double CenterPointX { get; set; }

      [DataMember]
      public string CenterPointXBase64
      {
         get { return Base64Converter.DoubleToBase64(CenterPointX); }
         set { CenterPointX = Base64Converter.Base64ToDouble(value); }
      }

      public double CenterPointY { get; set; }

      [DataMember]
      public string CenterPointYBase64
      {
         get { return Base64Converter.DoubleToBase64(CenterPointY); }
         set { CenterPointY = Base64Converter.Base64ToDouble(value); }
      }

      public double EndPointX { get; set; }

      [DataMember]
      public string EndPointXBase64
      {
         get { return Base64Converter.DoubleToBase64(EndPointX); }
         set { EndPointX = Base64Converter.Base64ToDouble(value); }
      }

      public double EndPointY { get; set; }

      [DataMember]
      public string EndPointYBase64
      {
         get { return Base64Converter.DoubleToBase64(EndPointY); }
         set { EndPointY = Base64Converter.Base64ToDouble(value); }
      }

      #endregion
   }
}
