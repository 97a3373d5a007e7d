/*
 * Acts as an event logger that discards every login and logout event and holds nothing to release;
 * the ecosystem picks it when action history logging is switched off.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System;

namespace Solrato.Platform20.Common.SecurityManagement
{
    internal class ActionHistoryUserEventNullLogger : IActionHistoryUserEventLogger
    {
        public void AddUserLoginEvent(Guid userGuid, String userName, ClientType clientType, string machineName)
        {
            // Do nothing
        }

        public void AddUserLogoutEvent(Guid userGuid, String userName, ClientType clientType, string machineName)
        {
            // Do nothing
        }

        public void Dispose()
        {
            // Do nothing
        }
    }
}
