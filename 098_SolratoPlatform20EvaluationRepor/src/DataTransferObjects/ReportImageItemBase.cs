/*
 * Empty abstract base for report image items; KnownType names the three subclasses so a data
 * contract serializer can handle them polymorphically.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   [DataContract]
   [KnownType(typeof(ReportImageItemHeatMap))]
   [KnownType(typeof(ReportImageItemBinChart))]
   [KnownType(typeof(ReportImageItemAntibodyNameMap))]
   public abstract class ReportImageItemBase
   {
   }
}
