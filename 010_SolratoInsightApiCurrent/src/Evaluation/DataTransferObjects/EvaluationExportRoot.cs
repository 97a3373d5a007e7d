/*
 * Top-level export object that pairs the format header with the evaluation content, both as data
 * members.
 */
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
  [DataContract]
  public class EvaluationExportRoot
  {    
    [DataMember]
    public DataFormatInformation DataFormatInformation { get; set; }
    
    [DataMember]
    public EvaluationData EvaluationData { get; set; }
  }
}
