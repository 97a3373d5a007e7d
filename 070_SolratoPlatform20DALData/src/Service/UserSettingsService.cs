using System;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Owns a DatabaseContext for reading and saving user settings. Changes to entities it returns
    /// are written only by Save.
    /// </summary>
    public class UserSettingsService : IUserSettingsService, IDisposable
    {
        private DatabaseContext _context;

        /// <summary>
        /// Creates an instance of <see cref="UserSettingsService"/>.
        /// </summary>
        /// <param name="connectionString">The connection string of the database to connect to.</param>
        public UserSettingsService(string connectionString)
        {
            _context = new DatabaseContext(connectionString);
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (_context == null)
            {
                return;
            }

            _context.Dispose();
            _context = null;
        }

        /// <summary>
        /// Gets the <see cref="SolratoUser"/> with its <see cref="InstrumentType"/> settings from database
        /// </summary>
        /// <param name="userId">The id of the user</param>
        /// <returns>The requested user</returns>
        public SolratoUser GetUserWithInstrumentTypeSettings(Guid userId)
        {
            // Eagerly loads the supported instrument types. Returns null when no user has that id.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.SolratoUsers.Where(r => r.UserId == userId).Include(x => x.SupportedInstrumentTypes).FirstOrDefault());
        }

        public void Save()
        {
            try
            {
                // Failures that CatchKnownExceptions does not translate are wrapped in
                // DatabaseException if they derive from SystemException.
                ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
            }
            catch (SystemException ex)
            {
                throw new DatabaseException(ex.Message, ex);
            }
        }
    }
}
