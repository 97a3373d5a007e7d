using System.Diagnostics.CodeAnalysis;
using System.Windows;

// ReSharper disable CheckNamespace

namespace Solrato.Platform20.Control.CommandsPresentation
{
    /// <summary>
    /// Interaction logic for App.xaml.
    /// </summary>
    public class FakeAppForResharperResources : Application, System.Windows.Markup.IComponentConnector
    {
        #region Constants and Fields

        private bool _contentLoaded;

        #endregion

        #region Constructors and Destructors

        public FakeAppForResharperResources()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {

            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            System.Uri resourceLocater = new System.Uri("/Control.CommandsPresentation;component/fakeappforresharperresources.xaml", System.UriKind.Relative);

            #line 1 "..\..\FakeAppForResharperResources.xaml"

            LoadComponent(this, resourceLocater);

            #line default
        }
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }

        #endregion
    }
}
