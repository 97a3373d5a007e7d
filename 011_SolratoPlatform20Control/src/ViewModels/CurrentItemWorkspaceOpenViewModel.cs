using System;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Interfaces;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.GxP.ViewModels;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;

namespace Solrato.Platform20.Control.ViewModels
{
	/// <summary>
	/// Current Item view model for the Open sub-menu
	/// </summary>
	public class CurrentItemWorkspaceOpenViewModel : WorkspaceViewModelBase<MethodTemplate>
	{
		/// <summary>
		/// Open workspace view model. It wraps a folder view and keeps that view's service-mode
		/// flag in step with the control software. It subscribes to ServiceModeChanged and never
		/// unsubscribes, so the control software keeps this instance reachable.
		/// </summary>
		private readonly FolderHomeViewModel _folderContent;
		private readonly IControlSoftware _controlSoftware;

		/// <summary>
		/// This has the same service-mode rule as the New workspace: only the Service and
		/// Internal levels count.
		/// </summary>
		private bool IsServiceMode =>
			_controlSoftware.ServiceMode == ServiceModeLevel.Service ||
			_controlSoftware.ServiceMode == ServiceModeLevel.Internal;

		/// <summary>
		/// Gets the view model name
		/// </summary>
		public override string Name => "Open existing method or run";

		/// <summary>
		/// Gets the folder content
		/// </summary>
		public FolderHomeViewModel FolderContent => _folderContent;

		/// <summary>
		/// Initializes a new instance of the <see cref="CurrentItemWorkspaceOpenViewModel"/> class.
		/// </summary>
		/// <param name="folderType">Type of the folder.</param>
		/// <param name="showMethodCallback">The MethodChart activator.</param>
		/// <param name="itemsToShow">Specifies what items to display in the workspace.</param>
#pragma warning disable S107
		public CurrentItemWorkspaceOpenViewModel(FolderTypeMode folderType, IShowMethodCallback showMethodCallback, GxPItemsMode itemsToShow, IUserPermissions userPermissions,
			ILogHandler logHandler, IControlSoftware controlSoftware, AssayManager assayManager, IDialogService dialogService, IProgressService progressService,
			SolratoSessionInfo session, IProcedureSignatureStarter procedureSignatureStarter, bool isGxP)
			: base(null, CreateServiceLocator(dialogService, logHandler))
#pragma warning restore S107
		{
			_controlSoftware = controlSoftware;
			_folderContent = new FolderHomeViewModel(folderType,  assayManager, dialogService, progressService, session, showMethodCallback, itemsToShow, userPermissions, procedureSignatureStarter, isGxP)
			{
				IsServiceMode = IsServiceMode
			};
			_controlSoftware.ServiceModeChanged += ControlSoftwareOnServiceModeChanged;
		}

		private void ControlSoftwareOnServiceModeChanged(object sender, EventArgs eventArgs)
		{
			// The folder view's flag is pushed on each mode change so it can show or hide items
			// that depend on service mode.
			_folderContent.IsServiceMode = IsServiceMode;
		}

		private static IServiceLocator CreateServiceLocator(IDialogService dialogService, ILogHandler logHandler)
		{
			var serviceLocator = new InjectableServiceLocator();
			serviceLocator.Add(dialogService);
			serviceLocator.Add(logHandler);
			return serviceLocator;
		}

		public void LoadListsWithData()
		{
			_folderContent.LoadListsWithData();
		}
	}
}
