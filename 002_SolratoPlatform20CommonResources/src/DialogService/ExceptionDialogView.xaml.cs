/*
 * Code-behind for the exception dialog's XAML content; its constructor only loads the markup.
 */
namespace Solrato.Platform20.Common.Resources.DialogService
{
    #region Using Directives

    using System.Windows.Controls;

    #endregion

    /// <summary>
    /// Interaction logic for ExceptionDialogView.xaml
    /// </summary>
    public partial class ExceptionDialogView : UserControl
    {
        public ExceptionDialogView()
        {
            InitializeComponent();
        }
    }
}
