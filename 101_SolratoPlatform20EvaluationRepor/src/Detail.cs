/*
 * An immutable header and value text pair, used as one labelled line of a thumbnail chart caption.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class Detail : PropertyChangedNotifier
    {
        public string Header { get; }
        public string Value { get; }

        public Detail(string header, string value)
        {
            Header = header;
            Value = value;
        }
    }
}
