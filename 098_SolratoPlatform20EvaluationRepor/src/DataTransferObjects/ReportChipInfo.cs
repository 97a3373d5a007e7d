/*
 * Plain holder for a chip's name, type and lot number and its first dock, last modification and
 * last use dates, all kept as strings.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportChipInfo
    {
        public string Name { get; set; }

        public string ChipType { get; set; }

        public string LotNumber { get; set; }

        public string FirstDockDate { get; set; }

        public string LastModificationDate { get; set; }

        public string LastUseDate { get; set; }
    }
}
