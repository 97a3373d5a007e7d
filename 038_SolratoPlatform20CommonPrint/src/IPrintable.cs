/*
 * Lets a type supply a WPF flow document block for printing.
 */
using System.Windows.Documents;

namespace Solrato.Platform20.Common.Print
{
    public interface IPrintable
    {
        Block ToFlowDocumentBlock();
        bool IsRenderBeforePrintNeeded { get; }
    }
}
