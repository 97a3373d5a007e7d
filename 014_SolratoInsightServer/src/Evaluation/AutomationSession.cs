/*
 * Sets up a headless evaluation shell for server automation and exposes it through an internal
 * evaluation API. Create asks ShellFactory for the shell services using the configured database
 * connection string, all roles and all licenses. The private constructor then builds an
 * AutomationServiceFactory with a non-GxP feature and the session's connection string, and hands
 * it to the InternalEvaluationApi. Dispose releases the session first and then the API.
 */
using System;
using Solrato.Insight.Server.Configuration;
using Solrato.Insight.Server.Evaluation;
using Solrato.Insight.Server.Observability;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.MainBusiness.Models;

namespace Solrato.Insight.Server.Evaluation
{
    public sealed class AutomationSession : IDisposable
    {
        private readonly ISolratoSession _solratoSession;

        private AutomationSession(IDialogService dialogService, IProgressService progressService, IServiceModeManager serviceModeManager,
            ISolratoSession session, INavigator navigator, IEvaluationDataManager dataManager, MainModel mainModel)
        {
            _solratoSession = session;
            // The factory always receives a non-GxP feature, whatever the session's database is.
            var factory = new AutomationServiceFactory(session.SessionInfo.Database.ConnectionString, dialogService, navigator, GxPFeature.CreateNonGxPFeature(), progressService, serviceModeManager);
            InternalEvaluationApi = new InternalEvaluationApi(dataManager, session.SessionInfo.Database.ConnectionString, factory, mainModel);
        }

        /// <summary>
        /// Create is the only way to construct a session, because the constructor is private.
        /// </summary>
        public static AutomationSession Create(InsightServerConfiguration configuration)
        {
            var (dialogService, progressService, modeService, session, navigator, dataManager, mainModel) =
                ShellFactory.CreateShellForAutomation(
                    configuration.DatabaseConnectionString,
                    Role.AllRoles,
                    new LicenseConfiguration(configuration.LicenseServerAddress, SolratoLicense.AllLicenses));

            return new AutomationSession(dialogService, progressService, modeService, session, navigator, dataManager, mainModel);
        }

        internal InternalEvaluationApi InternalEvaluationApi { get; }

        public void Dispose()
        {
            // The session is disposed before the API that was built on its connection string; the
            // null checks make repeated disposal harmless only if those objects tolerate it.
            _solratoSession?.Dispose();
            InternalEvaluationApi?.Dispose();
        }
    }
}
