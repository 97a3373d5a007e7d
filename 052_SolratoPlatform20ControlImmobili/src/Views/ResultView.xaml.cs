using System;
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.ImmobilizationResult.Views
{
    /// <summary>
    /// Interaction logic for ResultView.xaml
    /// </summary>
    public class ResultView : UserControl, System.Windows.Markup.IComponentConnector
    {
        private bool _contentLoaded;

        public ResultView()
        {
            InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "5.0.17.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            var resourceLocater = new Uri("/Control.ImmobilizationResult;component/" + "views/resultview.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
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
