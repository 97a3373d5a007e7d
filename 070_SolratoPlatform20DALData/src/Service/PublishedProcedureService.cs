using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// This class is responsible for all published procedure related database queries
    /// </summary>
    public class PublishedProcedureService : IDisposable, IPublishedProcedureService
    {
        private DatabaseContext _context;

        /// <summary>
        /// Constructor which takes connection string as a parameter
        /// It is used when we need to run only one query for context.
        /// Database connection will be created in constructor.
        /// </summary>
        /// <param name="connectionString"></param>
        public PublishedProcedureService(string connectionString)
        {
            _context = new DatabaseContext(connectionString);
        }

        /// <summary>
        /// Constructor which takes object of class DatabaseContext as a parameter.
        /// It is used when we need to run multiple queries on whole context. 
        /// </summary>
        /// <param name="context"></param>
        public PublishedProcedureService(DatabaseContext context)
        {
            // The service takes over this context and disposes it in Dispose, so a context shared
            // by several services ends up disposed by whichever one is disposed first.
            _context = context;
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

            // Setting the context to null after disposing it makes a second Dispose call do
            // nothing. Any query made after disposal fails because the context is null.
            if (_context == null) return;

            _context.Dispose();
            _context = null;
        }

        /// <summary>
        /// Method to verify if any changes are made on the context
        /// </summary>
        /// <returns>True or false respectively</returns>
        public bool HasChanges()
        {
            return ContextExceptionHandling.CatchKnownExceptions
                (() => _context.ChangeTracker.HasChanges());
        }

        /// <summary>
        /// Method to save all changes made to the context.
        /// </summary>
        public void Save()
        {
            try
            {
                ContextExceptionHandling.CatchKnownExceptions(
                    () => _context.SaveChanges());
            }
            catch (SystemException exception)
            {
                // Failures during saving reach callers as DatabaseException, with the original
                // exception kept as the inner exception.
                throw new DatabaseException(exception.Message, exception);
            }
        }

        /// <summary>
        /// Method to add a new published procedure.
        /// </summary>
        /// <param name="item">PublishedProcedure object.</param>
        public void Add(PublishedProcedure item)
        {
            // This only attaches the item to the context. It is written to the database when Save
            // is called.
            ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedProcedures.Add(item));
        }

        /// <summary>
        /// Method to remove a procedure
        /// </summary>
        /// <param name="newPublishedProcedure">PublishedProcedure object to be removed</param>
        public void Remove(PublishedProcedure newPublishedProcedure)
        {
            // The removal is only marked on the context and takes effect when Save is called.
            ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedProcedures.Remove(newPublishedProcedure));
        }

        /// <summary>
        /// Method to get the name of a published procedure.
        /// </summary>
        /// <param name="id">Id of published procedure</param>
        /// <returns> Name of Publish procedure</returns>
        public string GetPublishedProcedureName(Guid id)
        {
            return ContextExceptionHandling.CatchKnownExceptions(
                () => _context.PublishedProcedures.Where(r => r.PublishedProcedureId == id).Select(r => r.Name).FirstOrDefault());
        }

        /// <summary>
        /// Method to fetch a published folder
        /// </summary>
        /// <param name="folderId">Guid of the folder</param>
        /// <returns>Published folder</returns>
        public PublishedFolder GetPublishedFolder(Guid folderId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedFolders.FirstOrDefault(r => r.FolderId == folderId));
        }

        /// <summary>
        /// Method to get user based on Id.
        /// </summary>
        /// <param name="userId">User Id</param>
        /// <returns>user</returns>
        public SolratoUser GetUser(Guid userId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.SolratoUsers.FirstOrDefault(r => r.UserId == userId));
        }

        /// <summary>
        /// Method to get version based on VersionId.
        /// </summary>
        /// <param name="versionId">Version ID</param>
        /// <returns>Version</returns>
        public Version GetVersion(Guid versionId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Versions.FirstOrDefault(r => r.VersionId == versionId));
        }

        /// <summary>
        /// Method to fetch a method template for a specific version
        /// </summary>
        /// <param name="id">Guid of method Template</param>
        /// <returns>Method Template</returns>
        public MethodTemplate GetMethodTemplate(Guid id)
        {
            return ContextExceptionHandling.CatchKnownExceptions(
                () => _context.MethodTemplates
                    .Where(r => r.MethodTemplateId == id)
                    .Include(s => s.Version)
                    .Include(t => t.SolratoUserCreatedBy)
                    .Include(u => u.SolratoUserModifiedBy)
                    .Include(f => f.Features)
                    .SingleOrDefault());
        }

        /// <summary>
        /// Method to fetch an evaluation template for a specific version
        /// </summary>
        /// <param name="id">Guid of evaluation Template</param>
        /// <returns>Evaluation Template</returns>
        public EvaluationTemplate GetEvaluationTemplate(Guid id)
        {
            return ContextExceptionHandling.CatchKnownExceptions(
                () => _context.EvaluationTemplates
                    .Where(r => r.EvaluationTemplateId == id)
                    .Include(s => s.Version)
                    .Include(t => t.CreatedBySolratoUser)
                    .Include(u => u.ModifiedBySolratoUser)
                    .Include(f => f.FeatureValues)
                    .SingleOrDefault()); //Include because the Version muss be loaded always
        }

        /// <summary>
        /// Fetch Active PublishedVersion
        /// Only versions with a version number higher than the highest released version are considered
        /// (all versions if none is cancelled).
        /// Of these, the one with the highest version number whose effective date lies in the past is returned.
        /// </summary>
        /// <param name="publishedProcedureId">procedure id</param>
        /// <returns>Published version</returns>
        public PublishedVersion GetActivePublishedVersion(Guid publishedProcedureId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                // MethodTemplateVersion is included so the returned version carries its method
                // template already loaded.
                var query = _context.PublishedVersions.Where(x => x.PublishedProcedureId == publishedProcedureId)
                    .Include(s => s.MethodTemplateVersion);
                // The baseline is the highest cancelled version number, or 0 if none is cancelled.
                // For example, if versions 1 and 3 are cancelled and versions 2, 4 and 5 exist,
                // only 4 and 5 are candidates. With no cancelled version, every version number
                // above 0 qualifies.
                var query2 = query.Where(z => z.VersionNumber > (query.Any(x => x.Status == PublishedStatus.Cancelled)
                                                  ? query.Where(x => x.Status == PublishedStatus.Cancelled)
                                                      .Max(x => x.VersionNumber)
                                                  : 0));
                // The effective date must be strictly earlier than the current moment. If all
                // candidates are still in the future, the method returns null.
                var query3 = query2.Where(x => x.EffectiveDate < DateTimeOffset.Now);
                // Among the candidates that are already effective, the highest version number
                // wins, so a later version that has taken effect overrides an earlier one.
                return query3.OrderByDescending(x => x.VersionNumber).FirstOrDefault();
            });
        }

        /// <summary>
        /// Method to add a new version.
        /// </summary>
        /// <param name="newVersion">PublishedVersion object with new properties.</param>
        public void Add(PublishedVersion newVersion)
        {
            // Unlike the other members, this call is not passed through CatchKnownExceptions.
            // Nothing reaches the database until Save is called.
            _context.PublishedVersions.Add(newVersion);
        }

        /// <summary>
        /// Method to fetch a published version (specific one determined by versionNumber) for a specifc procedure.
        /// </summary>
        /// <param name="publishedProcedureId">procedure id</param>
        /// <param name="version">Version Number in database</param>
        /// <returns>Published version</returns>
        public PublishedVersion GetPublishedVersion(Guid publishedProcedureId, int version)
        {
            return ContextExceptionHandling.CatchKnownExceptions(
                () => _context.PublishedVersions
                    .Where(p => p.PublishedProcedureId == publishedProcedureId && p.VersionNumber == version)
                    .Include(x => x.PublishedProcedure)
                    .Include(x => x.MethodTemplateVersion)
                    .Include(x => x.EvaluationTemplateVersion)
                    .FirstOrDefault());
        }

        /// <summary>
        /// Method to fetch all published versions for a specific procedure.
        /// </summary>
        /// <param name="publishedProcedureId">procedure id</param>
        /// <returns>List of published versions</returns>
        public IList<PublishedVersion> GetPublishedVersions(Guid publishedProcedureId)
        {
            var publishedversions = ContextExceptionHandling.CatchKnownExceptions(
                () => _context.PublishedVersions
                    .Where(proc => proc.PublishedProcedureId == publishedProcedureId)
                    .Include(r => r.CreatedBy)
                    .Include(r => r.MethodTemplateVersion)
                    .OrderBy(r => r.VersionNumber)
                    .ToList());
            // Display status is computed in memory on the entities just loaded; it is not written
            // back unless the caller saves.
            SetPublishedVersionDisplayStatus(publishedversions);
            return publishedversions;
        }

        /// <summary>
        /// Method for updating property display mode for a list of published versions
        /// </summary>
        /// <param name="publishedversions">List of published versions</param>
        public static void SetPublishedVersionDisplayStatus(ICollection<PublishedVersion> publishedversions)
        {

            bool activeFound = false;
            bool topFound = false;
            var today = DateTimeOffset.Now.Date;

            // Versions are walked in reverse order of the collection, so the labels depend on the
            // order the caller passes in; GetPublishedVersions passes them in ascending version
            // order. Once a Cancelled version has been seen, every later non-cancelled
            // version in this walk becomes Inactive and none can become Active.
            foreach (var publishedversion in publishedversions.Reverse())
            {
                if (publishedversion.Status == PublishedStatus.Cancelled)
                {
                    topFound = true;
                    publishedversion.PublishedVersionStatus = PublishedVersionStatus.Withdrawn;
                }

                else if (publishedversion.EffectiveDate.Date > today && !activeFound)
                {
                    if (topFound)
                    {
                        publishedversion.PublishedVersionStatus = PublishedVersionStatus.Inactive;
                    }

                    else
                    {
                        // Pending applies to a version whose date has not yet arrived and that
                        // comes before both any Cancelled version and the Active one in the walk.
                        publishedversion.PublishedVersionStatus = PublishedVersionStatus.Pending;
                    }

                }

                else if ((publishedversion.EffectiveDate.Date <= today) && !activeFound)
                {
                    if (topFound)
                    {
                        publishedversion.PublishedVersionStatus = PublishedVersionStatus.Inactive;
                    }
                    else
                    {
                        // Only the first non-cancelled version whose effective date is today or
                        // earlier becomes Active, and only if no Cancelled version came before it
                        // in the walk. Every version after it becomes Inactive through the final
                        // else branch.
                        activeFound = true;
                        publishedversion.PublishedVersionStatus = PublishedVersionStatus.Active;
                    }

                }

                else
                {
                    publishedversion.PublishedVersionStatus = PublishedVersionStatus.Inactive;
                }
            }
        }

        /// <summary>
        /// Method to fetch a published procedure for a specific version
        /// </summary>
        /// <param name="publishedVersionId">published version id</param>
        /// <param name="version">Version Number</param>
        /// <returns>procedure id</returns>
        public Guid? GetPublishedProcedureId(Guid publishedVersionId, int version)
        {
            // Find takes the key values in the order of the entity's composite key, so the id and
            // version number must stay in this order. Find can return an entity that is tracked
            // but not yet saved, without querying the database.
            var result = ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedVersions.Find(publishedVersionId, version));
            return result == null ? null : result.PublishedProcedureId;
        }

        /// <summary>
        /// Gets the PublishedVersion of given Run
        /// </summary>
        /// <param name="runId">Id of the Run</param>
        /// <returns>PublishedVersion</returns>
        public PublishedVersion GetPublishedVersionOfRun(Guid runId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedVersions
                .Where(pv => pv.Runs.Any(r => r.RunId == runId))
                .Include(x => x.PublishedProcedure)
                .FirstOrDefault());
        }

        /// <summary>
        /// Method to fetch an evaluation template feature
        /// </summary>
        /// <param name="featureId">feature id</param>
        /// <returns>FeatureForEvaluation</returns>
        public FeatureForEvaluation GetEvaluationFeature(Guid featureId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.FeatureForEvaluation.Find(featureId));
        }

        /// <summary>
        /// This method checks if method run is published or not
        /// </summary>
        /// <param name="runId">Id of the run to be checked</param>
        /// <returns>True or false</returns>
        public bool IsPublishedRun(Guid runId)
        {
            // This is true if at least one published version has a run with this id.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedVersions.Any(pv => pv.Runs.Any(r => r.RunId == runId)));            
        }
    }
}
