/*
 * Pairs a version label and a status text with the prepared details-and-signatures view model that
 * is shown when that version is selected in the history.
 */
namespace Solrato.Platform20.Common.GxP.ViewModels.VersionHistory
{
    public class HistoryVersion
    {
        public string Version { get; }

        public string Status { get; }

        public HistoryVersionDetailsAndSignaturesViewModel HistoryVersionDetailsAndSignatures { get; }

        public HistoryVersion(string version, string status, HistoryVersionDetailsAndSignaturesViewModel historyVersionDetailsAndSignatures)
        {
            Version = version;
            Status = status;
            HistoryVersionDetailsAndSignatures = historyVersionDetailsAndSignatures;
        }
    }
}
