 
 // ReSharper disable CheckNamespace

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
    /// <summary>
    /// Record of one applied signature. Every field, including SignatureDate, is a plain string, so
    /// any date format or parsing is left to whoever fills or reads it.
    /// </summary>
    public class AppliedSignatureInfo
    {
        public string Purpose { get; set; }
        public string Comment { get; set; }
        public string Decision { get; set; }
        public string SignatureDate { get; set; }
        public string SignedByUserFullName { get; set; }
        public string SignedByUserIdentityName { get; set; }
    }
}
