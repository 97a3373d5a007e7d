using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    /// <summary>
    /// Asked before a new exclusive client version is recorded, since that stops older versions of
    /// the same client type from connecting.
    /// </summary>
    public interface IExclusiveClientVersionUpdateConfirmation
    {
        bool IsConfirmedExclusiveClientVersionUpdate(ClientType clientType);
    }
}
