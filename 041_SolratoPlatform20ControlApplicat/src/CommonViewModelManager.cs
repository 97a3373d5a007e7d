/*
 * Builds RunViewModel instances for a run. It forwards the navigation, zoom, assay,
 * control-software, session, dialog and logging services it is given, and fills the remaining
 * constructor arguments with fixed values. The method is virtual, so a derived class can change
 * how run view models are created.
 */
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.DAL.Entity.Models;
using System.ComponentModel.Composition;

namespace Solrato.Platform20.Control.ApplicationManagement
{
    [Export]
    public class CommonViewModelManager
    {
        [ImportingConstructor]
        public CommonViewModelManager() { }

        public virtual RunViewModel CreateRunViewModel(IMainNavigationControl mainNavigationControl, Run run, IZoomControl zoom, AssayManager assayManager, IControlSoftware controlSoftware, IRunMethodTemplateProvider runMethodTemplateProvider, SolratoSessionInfo session, INavigator navigator, IDialogService dialogService, ILogHandler logHandler)
        {
            // Arguments three, five, six and fourteen are passed as null and the two flags as
            // false. A fresh CycleSelector and DoNothingSaveService.SupportingSaving are passed
            // each time. Zoom goes in the seventh position, not the third.
            return new RunViewModel(mainNavigationControl, run, null, assayManager, null, null, zoom, controlSoftware, session, navigator, dialogService, logHandler, new Interfaces.CycleSelector.CycleSelector(), null, false, false, runMethodTemplateProvider, DoNothingSaveService.SupportingSaving);
        }
    }
}
