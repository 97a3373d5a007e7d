/*
 * Kinetics and affinity evaluation item that adds a thumbnail type flag, a thumbnail size and two
 * extra curve groups, one for on/off rates and one for Kd, to the data of the base item.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportEvaluationItemKineticsAffinity : ReportEvaluationItemBase
    {
        public ReportEvaluationItemKineticsAffinity(string name, string evaluationItemType, bool isGxPPublishedProcedure)
            : base(name, evaluationItemType, isGxPPublishedProcedure)
        {

        }

        [DataMember]
        public bool IsAffinityThumbnailType { get; set; }

        [DataMember]
        public ReportThumbnailSize ThumbnailSize { get; set; }

        [DataMember]
        public ReportCurveGroup OnOffRateCurveGroup { get; set; }

        [DataMember]
        public ReportCurveGroup KdCurveGroup { get; set; }
    }
}
