/*
 * Holds one evaluation's content for export: its name, status flags, properties, definitions, run
 * data and the list of evaluation items. The constructor starts the item list empty, so
 * AddEvalItem can append straight away, and a caller can still replace the whole list through its
 * setter.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Definition;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
  public class EvaluationData
  {
    public EvaluationData()
    {
      EvaluationItems = new List<EvaluationItem>();
    }

    /// <summary>
    /// Being const, this value belongs to the type rather than to any instance, so it is not
    /// written as instance data; callers read the fixed number 5.
    /// </summary>
    public const int DataFormatVersion = 5;
    
    [DataMember]
    public string EvaluationName { get; set; }
    
    [DataMember]
    public bool IsRegulated { get; set; }

    [DataMember]
    public bool HasUnsavedChanges { get; set; }
    
    [DataMember]
    public bool HasPendingResultUpdatesInAnyEvaluationItem { get; set; }

    [DataMember]
    public EvaluationProperties EvaluationProperties { get; set; }

    [DataMember]
    public Definitions Definitions { get; set; }

    [DataMember]
    public RunData RunData { get; set; }

    [DataMember]
    public List<EvaluationItem> EvaluationItems { get; set; }

    /// <summary>
    /// Appends with no null or duplicate check, and throws if EvaluationItems has been set to null.
    /// </summary>
    public void AddEvalItem(EvaluationItem evaluationItem)
    {
      EvaluationItems.Add(evaluationItem);
    }
  }
}
