/*
 * Root object of an exported evaluation: its name, properties, report point table, ordered
 * evaluation items, GxP flag and audit trail, plus an unsaved-changes flag that has no DataMember
 * attribute.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportEvaluation
    {
        /// <summary>
        /// A constant belongs to the type, so it is not stored per instance.
        /// </summary>
        public const int DataFormatVersion = 2;
        
        public ReportEvaluation()
        {
            EvaluationItems = new List<ReportEvaluationItemBase>();
        }
        
        [DataMember]
        public string EvaluationName { get; set; }

        [DataMember]
        public ReportEvaluationProperties EvaluationProperties { get; set; }

        [DataMember]
        public ReportTable ReportPointTable { get; set; }
        
        [DataMember]
        public List<ReportEvaluationItemBase> EvaluationItems { get; set; }

        [DataMember]
        public bool IsGxPEvaluation { get; set; }
        public bool HasUnsavedChanges { get; set; }

        [DataMember]
        public ReportAuditTrail AuditTrail { get; set; }

        /// <summary>
        /// Appends, so items keep the order in which they are added.
        /// </summary>
        public void AddEvalItem(ReportEvaluationItemBase evaluationItem)
        {
            EvaluationItems.Add(evaluationItem);
        }
    }
}
