/*
 * Serializes a named table and its grid. The constructor sets the name and always creates a new
 * ReportTableGrid, so Grid is not null right after construction.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    [KnownType(typeof(ReportTableKineticsAffinity))]
    public class ReportTable
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ReportTable(string name)
        {
            this.Name = name;
            this.Grid = new ReportTableGrid();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ReportTableGrid Grid { get; set; }
    }
}
