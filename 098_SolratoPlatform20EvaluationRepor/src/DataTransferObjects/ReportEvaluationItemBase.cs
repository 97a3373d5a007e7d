/*
 * Abstract serializable base for evaluation items, with five derived item types registered as
 * known types so they can be serialized through a base reference. Each item has a name, type
 * string, GxP published procedure flag, data grouping, curve groups and tables.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    [KnownType(typeof(ReportEvaluationItemPlot))]
    [KnownType(typeof(ReportEvaluationItemKineticsAffinity))]
    [KnownType(typeof(ReportEvaluationItemConcentration))]
    [KnownType(typeof(ReportEvaluationItemSensorgram))]
    [KnownType(typeof(ReportEvaluationItemEpitopeBinning))]
    public abstract class ReportEvaluationItemBase
    {
        /// <summary>
        /// Sets the three identifying values and starts with empty curve group and table lists;
        /// DataGrouping stays null until set.
        /// </summary>
        protected ReportEvaluationItemBase(string name, string evaluationItemType, bool isGxPPublishedProcedure)
        {
            Name = name;
            EvaluationItemType = evaluationItemType;
            IsGxPPublishedProcedure = isGxPPublishedProcedure;
            CurveGroups = new List<ReportCurveGroup>();
            Tables = new List<ReportTable>();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string EvaluationItemType { get; set; }

        [DataMember]
        public bool IsGxPPublishedProcedure { get; set; }

        [DataMember]
        public string DataGrouping { get; set; }

        [DataMember]
        public List<ReportCurveGroup> CurveGroups { get; set; }

        [DataMember]
        public List<ReportTable> Tables { get; set; }
    }
}
