/*
 * Top-level contract for an export that pairs the evaluation payload with metadata about the data
 * format and the software that produced it; only the two DataMember properties are part of the
 * root's contract.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   [DataContract]
   public class EvaluationExportRoot
   {
      public EvaluationExportRoot(ReportEvaluation reportEvaluation, DataFormatInformation dataFormatInformation)
      {
         ReportEvaluation = reportEvaluation;
         DataFormatInformation = dataFormatInformation;
      }

      [DataMember]
      public DataFormatInformation DataFormatInformation { get; set; }

      [DataMember]
      public ReportEvaluation ReportEvaluation { get; set; }
   }

   /// <summary>
   /// Has no DataContract attribute, so a data contract serializer includes all its public
   /// read/write properties.
   /// </summary>
   public class DataFormatInformation
   {
      public int DataFormatVersion { get; set; }

      public string CreatedBySoftwareName { get; set; }

      public string CreatedBySoftwareVersion { get; set; }

      public string CreatedDateTime { get; set; }
   }
}
