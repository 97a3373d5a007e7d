using System.Collections.Generic;
using Solrato.Platform20.Common.SecurityManagement.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Interfaces
{
    /// <summary>
    /// The stored database connections, looked up by alias.
    /// </summary>
    public interface IConnectionsConfigHandler
    {
        void AddOrUpdate(DatabaseConnectionSettings settings);

        void Remove(string connectionAlias);

        IEnumerable<DatabaseConnectionSettings> AllSettings { get; }
    }
}
