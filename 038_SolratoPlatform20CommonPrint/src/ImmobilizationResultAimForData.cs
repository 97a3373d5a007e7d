namespace Solrato.Platform20.Common.Print
{
    /// <summary>
    /// Channel visibility, response headers and the aim-for columns (procedure, target level,
    /// target reached) that the immobilization result page fills in.
    /// </summary>
    public partial struct ImmobilizationResultData
    {
        public bool IsChannelVisible { get; set; }
        public string HeaderResponseBound { get; set; }
        public string HeaderResponseFinal { get; set; }
        public string HeaderProcedure { get; set; }
        public string HeaderTargetLevel { get; set; }
        public string HeaderTargetReached { get; set; }
        public bool IsAimForColumnsVisible { get; set; }
    }

    public partial struct ResultRowData
    {
        public string Procedure { get; set; }
        public string TargetLevel { get; set; }
        public string TargetReached { get; set; }
    }
}
