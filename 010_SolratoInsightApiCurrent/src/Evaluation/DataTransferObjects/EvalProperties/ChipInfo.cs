 // ReSharper disable CheckNamespace

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
    /// <summary>
    /// Identity and lot details of a chip. Its three dates (first dock, last modification, last
    /// use) are stored as plain strings rather than date types.
    /// </summary>
    public class ChipInfo
    {
        public string Name { get; set; }
        public string ChipType { get; set; }
        public string LotNumber { get; set; }
        public string FirstDockDate { get; set; }
        public string LastModificationDate { get; set; }
        public string LastUseDate { get; set; }
    }
}
