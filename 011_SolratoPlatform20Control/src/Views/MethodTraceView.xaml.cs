namespace Solrato.Platform20.Control.Views
{
    /// <summary>
    /// Window the service mode opens to show the method trace: the main method's lines and the
    /// current cycle's lines of its MethodTraceViewModel.
    /// </summary>
    public partial class MethodTraceView
    {
        public MethodTraceView()
        {
            InitializeComponent();
        }
    }
}
