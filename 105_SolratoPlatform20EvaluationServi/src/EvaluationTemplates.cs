/*
 * Stores, opens and removes evaluation templates by working through an EvaluationTemplateService
 * and reading the current user, version and connection string from an ISecurityHandler. Saving
 * builds a new template entity, syncs its feature list with FeatureMapper, then adds and saves it,
 * and undoes the add if the database update fails. Opening from a published procedure builds a
 * detached template that copies a stored template version's data and carries an empty id. Removal
 * deletes and saves at once.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.Services
{
    /// <summary>
    /// Sits over the data service. Every read and write goes through the one
    /// EvaluationTemplateService passed in, so Add, Save and Remove act on that service's pending
    /// state.
    /// </summary>
    public class EvaluationTemplates : IEvaluationTemplates
    {
        private EvaluationTemplateService EvaluationTemplateService { get; set; }

        /// <summary>
        /// Supplies the current user id, the version id and the database connection string that
        /// this class reads when it builds or opens templates.
        /// </summary>
        private ISecurityHandler SecurityHandler { get; set; }

        public EvaluationTemplates(EvaluationTemplateService evaluationTemplateService, ISecurityHandler securityHandler)
        {
            EvaluationTemplateService = evaluationTemplateService;
            SecurityHandler = securityHandler;
        }

        public Guid GetEvaluationTemplateGuid(Guid folderId, string evaluationTemplateName)
        {
            return EvaluationTemplateService.GetEvaluationTemplateGuid(folderId, evaluationTemplateName);
        }

        /// <summary>
        /// The order matters: the template is built first, then its feature list is synced, then it
        /// is stored, so the features are in place before the Add and Save. The provider is seeded
        /// with every evaluation feature the service returns, so feature rows that already exist
        /// are reused instead of being created again.
        /// </summary>
        public void SaveEvaluationTemplate(EvaluationEntity evaluationTemplateEntity, Guid folderId, string name, string description, IEnumerable<Feature> usedFeatures)
        {
            EvaluationTemplate evaluationTemplate = CreateEvaluationTemplate(evaluationTemplateEntity, folderId, name, description);
            FeatureMapper.UpdateEntityFeatures(usedFeatures, evaluationTemplate, new FeatureProvider(EvaluationTemplateService.GetAllEvaluationFeatures()));
            StoreEvaluationTemplateInDatabase(evaluationTemplate);
        }

        /// <summary>
        /// Wraps the entity in an EvaluationEntityRoot for XML conversion. A null entity gives a
        /// null Definition, but DefinitionVersion is still set.
        /// </summary>
        private EvaluationTemplate CreateEvaluationTemplate(EvaluationEntity evaluationTemplateEntity, Guid folderId, string name, string description)
        {
            EvaluationEntityRoot root = new EvaluationEntityRoot { EvaluationEntity = evaluationTemplateEntity };

            // Each call gets a new sequential GUID, and the current user is set as both creator
            // and modifier. DateTimeOffset.Now is read twice, so the created and modified times
            // can differ by a few ticks. FeatureValues starts empty and is filled later by
            // FeatureMapper.
            return new EvaluationTemplate
            {
                EvaluationTemplateId = SequentialGuidGenerator.NewSequentialGuid(),
                Folder = EvaluationTemplateService.GetFolder(folderId),
                Name = name,
                Description = description,
                Definition = evaluationTemplateEntity != null ? EvaluationEntityVersionConverter.GetEvaluationEntityXmlFrom(root) : null,
                DefinitionVersion = VersionedEvaluationNamespaces.VersionNumber,
                Version = EvaluationTemplateService.GetVersion(SecurityHandler.Version.VersionId),
                CreatedBySolratoUser = EvaluationTemplateService.GetUser(SecurityHandler.CurrentUser.UserId),
                ModifiedBySolratoUser = EvaluationTemplateService.GetUser(SecurityHandler.CurrentUser.UserId),
                CreatedDate = DateTimeOffset.Now,
                ModifiedDate = DateTimeOffset.Now,
                FeatureValues = new List<FeatureForEvaluation>()
            };
        }

        /// <summary>
        /// Adds the template to the service and then saves.
        /// </summary>
        private void StoreEvaluationTemplateInDatabase(EvaluationTemplate evaluationTemplate)
        {
            //Add new Evaluation
            EvaluationTemplateService.Add(evaluationTemplate);

            //Save database
            try
            {
                EvaluationTemplateService.Save();
            }
            catch (DatabaseUpdateFailedException)
            {
                // Only DatabaseUpdateFailedException takes this path: the Remove reverses the
                // pending Add, and the bare throw rethrows the original exception with its stack
                // trace. Any other exception passes through without the Remove.
                EvaluationTemplateService.Remove(evaluationTemplate);
                throw;
            }
        }

        public EvaluationTemplate OpenEvaluationTemplate(Guid evaluationTemplateId)
        {
            return EvaluationTemplateService.OpenEvaluationTemplate(evaluationTemplateId);
        }

        /// <summary>
        /// Returns null when the service finds no template version for the procedure id and
        /// revision. Otherwise it returns a new, unsaved EvaluationTemplate and leaves Folder
        /// unset.
        /// </summary>
        public EvaluationTemplate OpenEvaluationTemplateFromPublishedProcedure(Guid publishedProcedureId, int publishedProcedureVersion)
        {
            EvaluationTemplateVersion evaluationTemplate = EvaluationTemplateService.OpenEvaluationTemplateFromPublishedProcedure(publishedProcedureId, publishedProcedureVersion);

            if (evaluationTemplate == null)
            {
                return null;
            }

            // Materialised into a List because EvaluationTemplate.FeatureValues is assigned this
            // list below.
            List<FeatureForEvaluation> features = EvaluationTemplateService.GetFeaturesOfEvaluationTemplateVersion(evaluationTemplate).ToList();

            string publishedProcedureName;
            // A separate PublishedProcedureService is opened with the handler's connection string
            // and disposed once the name has been read.
            using (var publishedProcedureService = new PublishedProcedureService(SecurityHandler.DatabaseConnectionString))
            {
                publishedProcedureName = publishedProcedureService.GetPublishedProcedureName(publishedProcedureId);
            }

            // For example, procedure name "Assay" at revision 3 gives "Evaluation method from
            // procedure Assay, rev 3".
            string evaluationTemplateName = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Evaluation method from procedure {0}, rev {1}", publishedProcedureName, publishedProcedureVersion);

            return new EvaluationTemplate
            {
                Definition = evaluationTemplate.Definition,
                DefinitionVersion = evaluationTemplate.DefinitionVersion,
                CreatedBySolratoUser = evaluationTemplate.CreatedBySolratoUser,
                CreatedDate = evaluationTemplate.CreatedDate,
                Description = evaluationTemplate.Description,
                EvaluationTemplateId = Guid.Empty,
                FeatureValues = features,
                ModifiedBySolratoUser = evaluationTemplate.ModifiedBySolratoUser,
                ModifiedDate = evaluationTemplate.ModifiedDate,
                Name = evaluationTemplateName,
                Version = evaluationTemplate.Version
            };
        }

        /// <summary>
        /// Deletes and saves right away. Unlike StoreEvaluationTemplateInDatabase, nothing is
        /// rolled back if Save throws.
        /// </summary>
        public void RemoveEvaluationTemplate(Guid evaluationTemplateId)
        {
            EvaluationTemplateService.Remove(evaluationTemplateId);
            EvaluationTemplateService.Save();
        }
    }
}
