/*
 * Plain holder of strings for one applied signature: purpose, comment, decision, date and the
 * signer's full and identity names, with the date kept as text.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportEvaluationAppliedSignatureInfo
    {
        public string Purpose { get; set; }
        public string Comment { get; set; }
        public string Decision { get; set; }
        public string SignatureDate { get; set; }
        public string SignedByUserFullName { get; set; }
        public string SignedByUserIdentityName { get; set; }
    }
}
