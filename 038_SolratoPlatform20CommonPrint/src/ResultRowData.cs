/*
 * One report row: channel and flow cell are integers, and molecular weight is a nullable integer
 * that can be absent.
 */
namespace Solrato.Platform20.Common.Print
{
    public partial struct ResultRowData
    {
        public string ImmobilizationDate { get; set; }
        public int Channel { get; set; }
        public int FlowCell { get; set; }
        public string CycleType { get; set; }
        public string Method { get; set; }
        public string Ligand { get; set; }
        public string ResponseBound { get; set; }
        public string ResponseFinal { get; set; }
        public int? MolecularWeight { get; set; }
    }
}
