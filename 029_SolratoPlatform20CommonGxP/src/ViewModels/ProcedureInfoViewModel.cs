/*
 * Holds one header and content pair for ProcedureInfoPanelViewModel, fixed at construction and
 * never changed afterwards.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public class ProcedureInfoViewModel : PropertyChangedNotifier
    {
        public ProcedureInfoViewModel(string header, string content)
        {
            Header = header;
            Content = content;
        }

        public string Header { get; }
        public string Content { get; }
    }
}
