using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Service Layer for User Settings.
    /// </summary>
    public interface IUserSettingsService : IDisposable
    {
        /// <summary>
        /// Gets the user with instrument type settings.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>SolratoUser.</returns>
        SolratoUser GetUserWithInstrumentTypeSettings(Guid userId);

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();
    }
}
