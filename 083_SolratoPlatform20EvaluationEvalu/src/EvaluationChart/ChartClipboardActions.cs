using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart
{
    /// <summary>
    /// Copy and save to file options for charts.
    /// </summary>
    public class ChartClipboardViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// The commands below build a new DelegateCommand on every get, so bindings receive a fresh
        /// instance each time.
        /// </summary>
        private readonly ClipboardActions _clipboard;

        /// <summary>
        /// Copy the current chart image to the clipboard.
        /// </summary>
        public ICommand CopyToClipboardCommand => new DelegateCommand(_clipboard.CopyToClipboard);

        /// <summary>
        /// Copy a small (width X height) image of the current chart to the clipboard.
        /// </summary>
        public ICommand CopySmallToClipboardCommand => new DelegateCommand(() => _clipboard.CopyToClipboard(ChartExportSizes.Small));

        /// <summary>
        /// Copy a medium (width X height) image of the current chart to the clipboard.
        /// </summary>
        public ICommand CopyMediumToClipboardCommand => new DelegateCommand(() => _clipboard.CopyToClipboard(ChartExportSizes.Medium));

        /// <summary>
        /// Copy a large (width X height) image of the current chart to the clipboard.
        /// </summary>
        public ICommand CopyLargeToClipboardCommand => new DelegateCommand(() => _clipboard.CopyToClipboard(ChartExportSizes.Large));

        /// <summary>
        /// Save the current chart image to a file.
        /// </summary>
        public ICommand SaveToFileCommand => new DelegateCommand(_clipboard.SaveToFile);

        /// <summary>
        /// Create a new chart clipboard view model.
        /// </summary>
        /// <param name="clipboard"></param>
        public ChartClipboardViewModel(ClipboardActions clipboard)
        {
            // A null action is not rejected here; it fails only when a command property is read.
            _clipboard = clipboard;
        }
    }

    /// <summary>
    /// Copy and save to file options for charts.
    /// </summary>
    public class ChartClipboardSquareViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Same commands as ChartClipboardViewModel, but the sized variants use the square export
        /// sizes.
        /// </summary>
        private readonly ClipboardActions _clipboard;

        /// <summary>
        /// Copy the current chart image to the clipboard.
        /// </summary>
        public ICommand CopyToClipboardCommand => new DelegateCommand(_clipboard.CopyToClipboard);

        /// <summary>
        /// Copy a small (height X height) image of the current chart to the clipboard.
        /// </summary>
        public ICommand CopySmallToClipboardCommand => new DelegateCommand(() => _clipboard.CopyToClipboard(ChartExportSizes.SmallSquare));

        /// <summary>
        /// Copy a medium (height X height) image of the current chart to the clipboard.
        /// </summary>
        public ICommand CopyMediumToClipboardCommand => new DelegateCommand(() => _clipboard.CopyToClipboard(ChartExportSizes.MediumSquare));

        /// <summary>
        /// Copy a large (height X height) image of the current chart to the clipboard.
        /// </summary>
        public ICommand CopyLargeToClipboardCommand => new DelegateCommand(() => _clipboard.CopyToClipboard(ChartExportSizes.LargeSquare));

        /// <summary>
        /// Save the current chart image to a file.
        /// </summary>
        public ICommand SaveToFileCommand => new DelegateCommand(_clipboard.SaveToFile);

        /// <summary>
        /// Create a new chart clipboard view model.
        /// </summary>
        /// <param name="clipboard"></param>
        public ChartClipboardSquareViewModel(ClipboardActions clipboard)
        {
            // A null action is not rejected here; it fails only when a command property is read.
            _clipboard = clipboard;
        }
    }
}
