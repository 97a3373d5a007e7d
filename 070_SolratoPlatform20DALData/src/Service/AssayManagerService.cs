/*
 * Wraps one GallavikOriginalContext and runs every instance add, remove, query and save through
 * ContextExceptionHandling.CatchKnownExceptions. The Add methods only stage entities, and Save
 * later commits them. Folder removals first detach the folder from its parent, pass an action that
 * restores that link, and then save at once through TrySaveAndUndoOnFailure. The static role and
 * rights queries do not use the instance context; each opens its own context or SqlConnection from
 * the connection string in use. Paged search hands all its arguments to
 * GetPagedSearchResultsHelperMethod inside the same exception wrapper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.BrowseData;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Values;
using Solrato.Platform20.DAL.Resources;
using Solrato.Platform20.DAL.Entity.Values.Enums;
using Solrato.Platform20.DAL.Resources.Resources;
using Microsoft.Win32.SafeHandles;

namespace Solrato.Platform20.DAL.Data.Service
{
    ///<summary>
    /// DataService for context methods.
    /// Methods to interact with the Data layer that can be mocked.
    ///</summary>
    [Export]
    public partial class AssayManagerService : IDisposable
    {
        /// <summary>
        /// Every instance member reads and writes through this context, so entities staged by Add
        /// stay pending here until Save or TrySaveAndUndoOnFailure commits them.
        /// </summary>
        private GallavikOriginalContext _context;
        private const string ToolIdSystemCheck = "SystemCheck112";
        private const string ToolDriverRunTypeApplication = "ToolDriver";
        private const string ImmobilizationRunTypeApplication = "Immobilization";

        [SuppressMessage("Microsoft.Design",
             "CA1009:DeclareEventHandlersCorrectly",
             Justification = "An object and event args model is not desired in this case.")]
        public event ContextRenewedEventHandler ContextRenewed;

        /// <summary>
        /// Builds a context from the connection string and chains to the protected constructor, so
        /// _context is set in one place for both paths.
        /// </summary>
        public AssayManagerService(string connectionString) : this(new GallavikOriginalContext(connectionString))
        {
        }

        ///Constructor for test
        protected AssayManagerService(GallavikOriginalContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Each Add overload only stages the entity in its set, and nothing reaches the database
        /// until Save runs.
        /// </summary>
        public virtual void Add(MethodTemplate item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => _context.MethodTemplates.Add(item));
        }

        public void Add(Folder item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Add(item));

        }

        public void Add(PublishedFolder item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedFolders.Add(item));

        }
        public void Add(RunType item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => _context.RunTypes.Add(item));

        }

        public void Add(Run item)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => _context.Runs.Add(item));
        }

        /// <summary>
        /// A null folder returns at once, so no detach, no remove and no save happen.
        /// </summary>
        public void Remove(Folder item)
        {
            Folder folder = item;
            if (folder == null) { return;}
            // The parent is kept in a local so the restore lambda can still re-attach the folder
            // after RemoveChildFolder has cut the link.
            IFolder tempParentFolder = folder.ParentFolder;
            tempParentFolder?.RemoveChildFolder(folder);
            ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Remove(folder),
                                                          () => { tempParentFolder?.AddChildFolder(folder);
                                                              folder.ParentFolder = tempParentFolder;
                                                          }
                                                         );
            // Unlike the Add methods, removal commits straight away instead of waiting for a later
            // Save call.
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Works like Remove(Folder): a null folder returns at once, and otherwise the folder is
        /// detached, removed from PublishedFolders and saved, with a lambda that restores the
        /// parent link.
        /// </summary>
        public void Remove(PublishedFolder item)
        {
            PublishedFolder folder = item;
            if (folder == null) { return; }
            IFolder tempParentFolder = folder.ParentFolder;
            tempParentFolder?.RemoveChildFolder(folder);
            ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedFolders.Remove(folder),
                                                          () =>
                                                          {
                                                              tempParentFolder?.AddChildFolder(folder);
                                                              folder.ParentFolder = tempParentFolder;
                                                          }
                                                         );
            TrySaveAndUndoOnFailure();
        }

        /// <summary>
        /// Returns true if the folder exist in the context and have items connected to it
        /// </summary>
        public bool CheckIfFolderUsed(Folder item)
        {
            // A match needs the same FolderId and at least one related collection that is not
            // empty, so null means the folder is not in the set or nothing is attached; a folder
            // with no child folders but one Run gives true.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.FirstOrDefault(x => x.FolderId == item.FolderId &&
                                                                                                            (x.NormalChildFolders.Any() ||
                                                                                                            x.MethodTemplates.Any() ||
                                                                                                            x.Runs.Any() ||
                                                                                                            x.EvaluationTemplates.Any() ||
                                                                                                            x.Evaluations.Any() ||
                                                                                                            x.FavoriteFolders.Any()))) != null;
        }

        /// <summary>
        /// Returns true if the folder exist in the context and have items connected to it
        /// </summary>
        public bool CheckIfPublishedFolderUsed(PublishedFolder item)
        {
            // Only child folders and PublishedProcedures count here, so any other links do not
            // make a published folder count as used.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedFolders.FirstOrDefault(x => x.FolderId == item.FolderId &&
                                                                                                            (x.NormalChildFolders.Any() ||
                                                                                                            x.PublishedProcedures.Any()                                                                                                    ))) != null;
        }
        
        
        /// <summary>
        /// Gets the roles connected to the current windowsIdenity
        /// </summary>
        public static List<string> GetRoleMemberships()
        {
            return GetRoleMemberships(GallavikOriginalContext.UsedConnectionString(), Environment.UserDomainName + "\\" + Environment.UserName);
        }

        /// <summary>
        /// Gets the roles connected to the current windowsIdenity
        /// </summary>
        public static List<string> GetRoleMemberships(string dbConnection, string userName)
        {
            // Reads the login token of the current connection's session, matches it
            // case-sensitively to database principals, and returns the distinct names of the
            // database roles (type 'R') those principals belong to.
            string sqlCommand = @"
SELECT DISTINCT DR.name FROM
    sys.login_token as L
    INNER JOIN sys.database_principals as D
        ON D.name COLLATE SQL_Latin1_General_CP1_CS_AS = L.name COLLATE SQL_Latin1_General_CP1_CS_AS
    INNER JOIN sys.database_role_members AS R
        ON D.principal_id = R.member_principal_id
    INNER JOIN sys.database_principals AS DR
        ON R.role_principal_id = DR.principal_id
    where DR.type = 'R'";

            var listOfMembers = new List<string>();
            // A context is opened for this call only and is disposed when the using block ends.
            using (var context = new GallavikOriginalContext(dbConnection))
            {
                // A null userName returns the empty list without running the query.
                if (userName == null) { return listOfMembers;}
                listOfMembers = context.Database.SqlQuery<string>(sqlCommand).ToList();
            }

            return listOfMembers;
        }
        
        /// <summary>
        /// Gets a list of roles for all users
        /// </summary>
        [SuppressMessage("Microsoft.Design",
             "CA1024:UsePropertiesWhereAppropriate",
             Justification = "Takes time, reading from DB so not a good idea to change to property")]
        public static DataTable GetListOfUserRights()
        {
            // The columns are declared up front as string columns, and Load fills them by matching
            // the reader's column names.
            var returnTable = new DataTable();
            returnTable.Columns.Add("userName");
            returnTable.Columns.Add("isAdmin");
            returnTable.Columns.Add("isDeveloper");
            returnTable.Columns.Add("isUser");
            returnTable.Columns.Add("allowDelete");
            returnTable.Columns.Add("allowMoveRename");
            returnTable.Columns.Add("createDate");
            returnTable.Columns.Add("modifyDate");
            // The connection is disposed when the using block ends, after Load has read the whole
            // result set.
            using (var con = new SqlConnection(GallavikOriginalContext.UsedConnectionString()))
            {
                // Calls the stored procedure by name, so the procedure must return columns with
                // the names declared above for them to be filled.
                var cmd = new SqlCommand("GET_ALL_ROLES_FOR_ALL_USERS", con) { CommandType = CommandType.StoredProcedure };
                con.Open();
                returnTable.Load(cmd.ExecuteReader());
            }

            return returnTable;
        }

        /// <summary>
        /// Commits every change pending in the shared context, including entities staged by the Add
        /// methods.
        /// </summary>
        public virtual void Save()
        {
            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
        }

        /// <summary>
        /// Loads the whole Folders set into a list, so each call returns every folder at once.
        /// </summary>
        public virtual List<Folder> AllFolders()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.ToList());
        }
        public virtual List<PublishedFolder> AllPublishedFolders()
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedFolders.ToList());
        }

        [SuppressMessage("Microsoft.Design",
             "CA1006:DoNotNestGenericTypesInMemberSignatures",
             Justification = "Would be unnecessary complicated")]
        public PagedList<IBrowseDataItemDal> GetPagedSearchResults(int skip, int take,
            PagedListSortColumnDal sortColumn, bool ascendingOrder,
            System.Linq.Expressions.Expression<Func<Run, bool>> runPredicate,
            System.Linq.Expressions.Expression<Func<MethodTemplate, bool>> methodPredicate,
            System.Linq.Expressions.Expression<Func<Evaluation, bool>> evaluationPredicate,
            System.Linq.Expressions.Expression<Func<EvaluationTemplate, bool>> evalMethodPredicate)
        {
            // skip and take choose the page, sortColumn and ascendingOrder set the order, and each
            // predicate filters one entity type; all of them are passed on unchanged to the
            // helper.
            return ContextExceptionHandling.CatchKnownExceptions(() =>
                                                                 GetPagedSearchResultsHelperMethod(
                                                                                                   skip,
                                                                                                   take,
                                                                                                   sortColumn,
                                                                                                   ascendingOrder,
                                                                                                   runPredicate,
                                                                                                   methodPredicate,
                                                                                                   evaluationPredicate,
                                                                                                   evalMethodPredicate));
        }
    }
}
