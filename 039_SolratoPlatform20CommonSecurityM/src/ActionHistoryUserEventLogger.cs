/*
 * Records user login and logout events in the action history through a security management
 * service, and releases that service when the logger is disposed. Both public event methods go
 * through one private helper, so each event is written and committed on its own as it happens.
 */
using System;
using Solrato.Platform20.Common.Concurrency;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Data.Service;

namespace Solrato.Platform20.Common.SecurityManagement
{
    internal class ActionHistoryUserEventLogger : IActionHistoryUserEventLogger
    {
        /// <summary>
        /// Lets Dispose release the service only on the first call; any later call finds the flag
        /// already set and returns at once.
        /// </summary>
        private AtomicFlag IsDisposed { get; } = new AtomicFlag(false);

        public ActionHistoryUserEventLogger(ISecurityManagementService securityService)
        {
            SecurityService = securityService ?? throw new ArgumentNullException(nameof(securityService));
        }
        private ISecurityManagementService SecurityService { get; }

        public void AddUserLoginEvent(Guid userGuid, string userName, ClientType clientType, string machineName)
        {
            AddUserEventInActionHistory(userGuid, ActionHistoryUserEventType.Login, userName, clientType, machineName);
        }

        public void AddUserLogoutEvent(Guid userGuid, string userName, ClientType clientType, string machineName)
        {
            AddUserEventInActionHistory(userGuid, ActionHistoryUserEventType.Logout, userName, clientType, machineName);
        }

        private void AddUserEventInActionHistory(Guid userGuid, ActionHistoryUserEventType userEventType, string userName, ClientType clientType, string machineName)
        {
            SecurityService.CreateAndAddUserActionHistory(userGuid, userEventType, userName, clientType, machineName);
            // Commits straight after the add, so each login or logout is its own save, and a
            // failing save reaches the caller of the event method.
            SecurityService.Save();
        }

        public void Dispose()
        {
            if (IsDisposed.TrySet() == false)
            {
                return;
            }
            SecurityService?.Dispose();
        }
    }
}
