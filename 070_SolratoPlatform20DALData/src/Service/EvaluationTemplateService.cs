/*
 * Wraps one Entity Framework DatabaseContext to read, add and remove evaluation templates and to
 * look up their features, folders, versions and users. Most methods pass their query or change as
 * a lambda to ContextExceptionHandling.CatchKnownExceptions. Add and Remove only stage changes in
 * the context, and nothing is written until Save calls SaveChanges. Every method works on the same
 * context field, which Dispose releases and sets to null.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Versioning;
using System.Data.Entity;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// The EvaluationTemplateService inherits from System.IDisposable because it uses the _context object.
    /// Enclose the EvaluationTemplateService in a using block so that the context is disposed.
    /// </summary>

    public class EvaluationTemplateService: IDisposable
    {
        /// <summary>
        /// The single context that all queries and staged changes go through. It is created from a
        /// connection string or supplied by a subclass, and it is owned and disposed by this
        /// service.
        /// </summary>
        private DatabaseContext _context;

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",  Justification = "Takes time, reading from DB so not a good idea to change to property")]
        public List<FeatureForEvaluation> GetAllEvaluationFeatures()
        {
            // ToList runs the query at once and loads every FeatureForEvaluation row, unfiltered,
            // without the CatchKnownExceptions wrapper.
            return _context.FeatureForEvaluation.ToList();
        }


        public EvaluationTemplateService(string connectionString)
        {
            _context = new DatabaseContext(connectionString);
        }

        /// <summary>
        /// Lets a subclass supply its own context, which this service then disposes in
        /// Dispose(bool).
        /// </summary>
        protected EvaluationTemplateService(DatabaseContext context)
        {
            _context = context;
        }


        public void Add(EvaluationTemplate evaluationTemplate)
        {
            ContextExceptionHandling.CatchKnownExceptions(() => _context.EvaluationTemplates.Add(evaluationTemplate));
        }

        public void Remove(EvaluationTemplate evaluationTemplate)
        {
            // Unlike the Guid overload, this calls the set directly with no CatchKnownExceptions
            // wrapper.
            _context.EvaluationTemplates.Remove(evaluationTemplate);
        }

        public void Remove(Guid evaluationTemplateId)
        {
            ContextExceptionHandling.CatchKnownExceptions(() =>
            {
                // The helper loads the template before removing it, so this call nests inside the
                // wrapper that OpenEvaluationTemplate also uses.
                RemoveHelperMethod(evaluationTemplateId);
                return;
            });
        }

        private void RemoveHelperMethod(Guid evaluationTemplateId)
        {
            EvaluationTemplate et = OpenEvaluationTemplate(evaluationTemplateId);
            // An unknown id yields null, and the removal is skipped without any error.
            if (et != null)
            {
                // ReSharper disable once PossibleNullReferenceException
                _context.EvaluationTemplates.Remove(et);
            }
        }

        public EvaluationTemplate OpenEvaluationTemplate(Guid evaluationTemplateId)
        {
            // Include eagerly loads the creator, modifier and folder in the same query.
            // FirstOrDefault gives null when no template has the id.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.EvaluationTemplates
                .Include(t => t.CreatedBySolratoUser)
                .Include(t => t.ModifiedBySolratoUser)
                .Include(t => t.Folder)
                .Where(e => e.EvaluationTemplateId.Equals(evaluationTemplateId)).FirstOrDefault());
        }


        /// <summary>
        /// Gets the PublishedEvaluationTemplate from published Procedure and published Procedure version
        /// </summary>
        public EvaluationTemplateVersion OpenEvaluationTemplateFromPublishedProcedure(Guid publishedProcedureId, int publishedProcedureVersion)
        {
            // Matches a template if any of its published versions has both the procedure id and
            // the version number. For example, procedure P at version 3 matches only a version row
            // holding P and 3. The result is null when none match.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.PublishedEvaluationTemplate
                .Where(pet => pet.PublishedVersions.Any(v => v.PublishedProcedureId == publishedProcedureId && v.VersionNumber == publishedProcedureVersion)).FirstOrDefault());
        }

        public IEnumerable<FeatureForEvaluation> GetFeaturesOfEvaluationTemplateVersion(EvaluationTemplateVersion evaluationTemplateVersion)
        {
            // Matches features by EvaluationTemplateVersionId, so only the features linked to the
            // given version are returned. The argument must not be null.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.FeatureForEvaluation
                .Where(featureForEvaluation => featureForEvaluation.EvaluationTemplateVersions.Any(v => v.EvaluationTemplateVersionId == evaluationTemplateVersion.EvaluationTemplateVersionId))
                .ToList());
        }

        public Guid GetEvaluationTemplateGuid(Guid folderId, string evaluationTemplateName)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => GetEvaluationTemplateGuidHelperMethod(folderId, evaluationTemplateName));
        }

        private Guid GetEvaluationTemplateGuidHelperMethod(Guid folderId, string evaluationTemplateName)
        {
            // Filters on folder id and exact name. Because the selected value is a Guid, a miss
            // returns default(Guid) instead of null.
            return _context.EvaluationTemplates
                    .Include(t => t.Folder)
                    .Where(e => e.Folder.FolderId.Equals(folderId) && e.Name.Equals(evaluationTemplateName))
                    .Select(e => e.EvaluationTemplateId).FirstOrDefault();
        }

        public void Save()
        {
            // Commits in one SaveChanges call all changes staged by Add and Remove since the last
            // save.
            ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
        }

        public Folder GetFolder(Guid folderId)
        {
            // Find returns an entity this context already tracks without querying, and null when
            // the key is absent.
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Folders.Find(folderId));
        }

        public Entity.Models.Version GetVersion(Guid versionId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.Versions.Find(versionId));
        }

        public SolratoUser GetUser(Guid userId)
        {
            return ContextExceptionHandling.CatchKnownExceptions(() => _context.SolratoUsers.Find(userId));
        }


       
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The work is skipped when disposing is false. The null check makes a second Dispose call
        /// do nothing.
        /// </summary>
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
    }
}
