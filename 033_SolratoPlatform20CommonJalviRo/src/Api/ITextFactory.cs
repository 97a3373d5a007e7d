/*
 * Creates WPF FormattedText from a string, optionally with an explicit font size.
 */
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface ITextFactory {
        FormattedText FormattedText(string text);
        FormattedText FormattedText(string text, double fontSize);
    }
}
