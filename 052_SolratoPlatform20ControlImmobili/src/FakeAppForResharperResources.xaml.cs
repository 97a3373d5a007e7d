namespace Solrato.Platform20.Control.ImmobilizationResult
{
    /// <summary>
    /// This class is used for ReShaper to find resources.
    /// </summary>
    public class FakeAppForResharperResources : System.Windows.Application, System.Windows.Markup.IComponentConnector
    {
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            var resourceLocater =
                new System.Uri("/Control.ImmobilizationResult;component/fakeappforresharperresources.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }
    }
}
