/*
 * Gives callers one entry point to the assay data. Every reader and writer is built around one
 * ContextManager, so they all share one tracked DatabaseContext and see each other's pending
 * changes. Changes build up until Save commits them or UndoChanges rolls the change tracker back.
 * When the ContextManager replaces its context after a failed save, the service passes that on
 * through its ContextRenewed event. The static helpers query role data directly over ADO.NET,
 * apart from the context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.Writers;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService
{
    [Export]
    public class AssayManagerService : IDisposable, IContextManagerCallback
    {
        /// <summary>
        /// Owned by this instance and released in Dispose, which sets it to null, so nothing built
        /// on it can be used once the service is disposed.
        /// </summary>
        protected ContextManager ContextManager { get; private set; }
        /// <summary>
        /// Read through the manager on every access rather than cached, so code here sees the new
        /// context after a renewal.
        /// </summary>
        protected DatabaseContext Context => ContextManager.Context;

        /// <summary>
        /// Raised after the context has been discarded and replaced; entities loaded earlier are
        /// not tracked by the new context.
        /// </summary>
        public event ContextRenewedEventHandler ContextRenewed;

        public AssayManagerService(string connectionString)
            : this(new DatabaseContext(connectionString))
        {
        }

        protected AssayManagerService(DatabaseContext context)
        {
            // Created first because each reader and writer below captures this same manager
            // instance.
            ContextManager = new ContextManager(context, this);

            EvaluationMethodReader  = new EvaluationMethodReader(ContextManager);
            EvaluationReader        = new EvaluationReader(ContextManager);
            FolderReader            = new FolderReader(ContextManager);
            ProcedureReader         = new ProcedureReader(ContextManager);
            RunMethodReader         = new RunMethodReader(ContextManager);
            RunReader               = new RunReader(ContextManager);
            SearchReader            = new SearchReader(ContextManager);
            UsageReader             = new UsageReader(ContextManager);

            AddArtifactWriter               = new AddArtifactWriter(ContextManager);
            DeleteArtifactWriter            = new DeleteArtifactWriter(ContextManager);
            MoveArtifactWriter              = new MoveArtifactWriter(ContextManager);
            RenameArtifactWriter            = new RenameArtifactWriter(ContextManager);
            UpdateArtifactDescriptionWriter = new UpdateArtifactDescriptionWriter(ContextManager);

            RunStateWriter                  = new RunStateWriter(ContextManager);
        }

        public EvaluationMethodReader EvaluationMethodReader { get; }
        public EvaluationReader EvaluationReader { get; }

        public virtual FolderReader FolderReader { get; }
        public ProcedureReader ProcedureReader { get; }
        public RunMethodReader RunMethodReader { get; }
        public RunReader RunReader { get; }
        public SearchReader SearchReader { get; }
        public UsageReader UsageReader { get; }

        public AddArtifactWriter AddArtifactWriter { get; }
        public DeleteArtifactWriter DeleteArtifactWriter { get; }
        public MoveArtifactWriter MoveArtifactWriter { get; }
        public RenameArtifactWriter RenameArtifactWriter { get; }
        public UpdateArtifactDescriptionWriter UpdateArtifactDescriptionWriter { get; }

        public RunStateWriter RunStateWriter { get; }

        public static List<string> GetRoleMemberships()
        {
            var dbConnection = DatabaseContext.UsedConnectionString();
            var apcpSid = Environment.UserDomainName + "\\" + Environment.UserName;

            return GetRoleMemberships(dbConnection, apcpSid);
        }

        public static List<string> GetRoleMemberships(string dbConnection, string userName)
        {
            var roles = new List<string>();

            using (var connection = new SqlConnection(dbConnection))
            {
                connection.Open();
                var command = new SqlCommand("GET_ALL_ROLES_FOR_SID", connection) { CommandType = CommandType.StoredProcedure };

                var reader = command.ExecuteReader();

                // The first column of each row becomes one role name as a string; no rows gives an
                // empty list.
                while (reader.Read())
                {
                    roles.Add(reader[0].ToString());
                }
            }

            return roles;
        }

        public static async Task<DataTable> GetListOfUserRights()
        {
            var userRolesTable = new DataTable();

            // The eight columns are declared up front as string columns, giving the table a fixed
            // layout; Load then fills them by name from the procedure's result set.
            userRolesTable.Columns.Add("userName");
            userRolesTable.Columns.Add("isAdmin");
            userRolesTable.Columns.Add("isDeveloper");
            userRolesTable.Columns.Add("isUser");
            userRolesTable.Columns.Add("allowDelete");
            userRolesTable.Columns.Add("allowMoveRename");
            userRolesTable.Columns.Add("createDate");
            userRolesTable.Columns.Add("modifyDate");

            using (var connection = new SqlConnection(DatabaseContext.UsedConnectionString()))
            {
                var command = new SqlCommand("GET_ALL_ROLES_FOR_ALL_USERS", connection) { CommandType = CommandType.StoredProcedure };
                connection.Open();

                // Load reads the whole result set while the connection is still open inside the
                // using block.
                userRolesTable.Load(await command.ExecuteReaderAsync());
            }

            return userRolesTable;
        }

        public virtual void Save()
        {
            // Commits through the context directly, so a failure here does not renew the context
            // the way ContextManager.TrySaveAndUndoOnFailure does.
            ContextExceptionHandling.CatchKnownExceptions(() => Context.SaveChanges());
        }

        public void UndoChanges()
        {
            // Copied with ToList because the loop changes entry states, which would otherwise
            // change the sequence being enumerated.
            var entries = Context.ChangeTracker.Entries().Where(c => c.State != EntityState.Unchanged).ToList();

            foreach (var entry in entries)
                switch (entry.State)
                {
                    // The state is set to Unchanged before the values are restored, because EF
                    // does not allow CurrentValues on an entry in the Deleted state.
                    case (EntityState.Deleted):
                        entry.State = (EntityState.Unchanged);
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        break;

                    // Detaching removes a new entity from the tracker; it has no original values
                    // to restore.
                    case (EntityState.Added):
                        entry.State = (EntityState.Detached);
                        break;

                    // The values are restored before the state is reset, so the entry ends
                    // Unchanged with its original data.
                    case (EntityState.Modified):
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = (EntityState.Unchanged);
                        break;
                }

            // Entry states do not cover independent association changes, which are tracked as
            // separate relationship entries in the ObjectStateManager.
            RejectNavigationChanges();
        }

        private void RejectNavigationChanges()
        {
            var objectContext = ((IObjectContextAdapter) Context).ObjectContext;

            // A deleted relationship is restored only when both of its ends are loaded entities.
            // This query is lazy and runs in the last loop, after the added relationships are
            // removed.
            var currentEntries = objectContext.ObjectStateManager
                                              .GetObjectStateEntries(EntityState.Deleted)
                                              .Where(e => e.IsRelationship && !RelationshipContainsKeyEntry(e));

            var addedEntries = objectContext.ObjectStateManager
                                            .GetObjectStateEntries(EntityState.Added)
                                            .Where(e => e.IsRelationship);


            // Deleting an Added relationship entry removes the link from the state manager instead
            // of scheduling a database delete.
            foreach (var stateEntry in addedEntries)
                stateEntry.Delete();

            foreach (var currentEntry in currentEntries) currentEntry.ChangeState(EntityState.Unchanged);
        }

        private bool RelationshipContainsKeyEntry(ObjectStateEntry stateEntry)
        {
            var objectContext = ((IObjectContextAdapter) Context).ObjectContext;
            // Positions 0 and 1 of a relationship entry's original values hold the EntityKeys of
            // its two ends.
            var keys = new[] {stateEntry.OriginalValues[0], stateEntry.OriginalValues[1]};

            // An entry whose Entity is null is a key entry, standing for an end that was never
            // loaded; one such end makes this return true.
            return keys.Any(key => objectContext.ObjectStateManager.GetObjectStateEntry(key).Entity == null);
        }

        public bool IsInAddedState(object poco)
        {
            // An untracked object gets a Detached entry, so this returns false for it.
            return ContextExceptionHandling.CatchKnownExceptions(() => Context.Entry(poco).State == EntityState.Added);
        }

        public List<Instrument> InstrumentList()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => Context.Instruments.OrderBy(i => i.Name).ToList());
        }

        public List<SolratoUser> UserList()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => Context.SolratoUsers.OrderBy(u => u.FullName).ToList());
        }

        /// <summary>
        /// The explicit implementation keeps this off the public surface. ContextManager calls it
        /// after swapping contexts, and it forwards the call to ContextRenewed with this service as
        /// the sender.
        /// </summary>
        void IContextManagerCallback.ContextRenewed()
        {
            ContextRenewed?.Invoke(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            // The null check makes a second Dispose call do nothing.
            if (ContextManager == null)
                return;

            ContextManager.Dispose();
            ContextManager = null;
        }
    }
}
