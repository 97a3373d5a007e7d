/*
 * Opens, previews, saves and exports evaluation templates. Storage goes through an
 * EvaluationTemplates object created on first use. That object wraps an EvaluationTemplateService,
 * itself created lazily from the security handler's database connection string. Opening converts
 * the stored definition text into an entity root and maps stored feature values to features.
 * Previewing hands the entity and its mapped report point definitions to the evaluation loader.
 * Saving first replaces the entity's report point definitions with those currently held by the
 * report point generator. Predefined method files are XML wrapping a method's name, description
 * and definition text.
 */
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.PredefinedEvaluationMethod;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.Services.ReportPointGeneration;
using Solrato.Platform20.Common.XmlSerialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Evaluation.Services
{
	public class EvaluationTemplateDataManager : IEvaluationTemplateDataManager, IDisposable
	{
		private EvaluationTemplateService _evaluationTemplateService;
		private EvaluationTemplates _evaluationTemplates;

		protected EvaluationTemplateService EvaluationTemplateService
		{
			// Created on first read; the setter lets derived classes supply their own service, and
			// lets Dispose clear it.
			get { return _evaluationTemplateService ?? (_evaluationTemplateService = new EvaluationTemplateService(SecurityHandler.DatabaseConnectionString)); }
			set { _evaluationTemplateService = value; }
		}

		private IEvaluationTemplates EvaluationTemplates
        {
			get
			{
				// Built once and reused; it uses whatever service the EvaluationTemplateService
				// property returns at that moment.
				return _evaluationTemplates ?? (_evaluationTemplates = new EvaluationTemplates(EvaluationTemplateService, SecurityHandler));
			}
        }

		/// <summary>
		/// A single serializer instance is used both for writing and for parsing predefined method
		/// files.
		/// </summary>
		private readonly XmlSerializer<PredefinedEvaluationMethodFileEntityRoot> _predefinedMethodSerializer = new XmlSerializer<PredefinedEvaluationMethodFileEntityRoot>();

		public IReportPointGenerator ReportPointGenerator { get; }
		private ISecurityHandler SecurityHandler { get; }
		private IProgressService ProgressService { get; }
		private IEvaluationLoader EvaluationLoader { get; set; }

		public EvaluationTemplateDataManager(
			IEvaluationLoader evaluationLoader,
			IReportPointGenerator reportPointGenerator,
			ISecurityHandler securityHandler,
			IProgressService progressService)
		{
			EvaluationLoader = evaluationLoader;
			ReportPointGenerator = reportPointGenerator;
			SecurityHandler = securityHandler;
			ProgressService = progressService;
		}

		public EvaluationTemplateData OpenEvaluationTemplateAndCreateEvaluationTemplateEntity(Guid evaluationTemplateId)
		{
			EvaluationTemplate evaluationTemplate = EvaluationTemplates.OpenEvaluationTemplate(evaluationTemplateId);
			// A missing template yields null; the preview methods turn that null into an
			// exception.
			if (evaluationTemplate == null)
			{
				return null;
			}
			
			EvaluationEntityRoot evaluationEntityRoot = null;
			// Without definition text the result still carries name, description and features, but
			// its EvaluationTemplateEntity is null.
			if (evaluationTemplate.Definition != null)
			{
				evaluationEntityRoot = new EvaluationEntityVersionConverter().ConvertToEvaluationEntityRootFrom(evaluationTemplate.Definition);
			}

			List<Feature> features = FeatureMapper.GetFeatures(evaluationTemplate.FeatureValues.ToList());

			return new EvaluationTemplateData(evaluationTemplate.Name, evaluationTemplate.Description, evaluationTemplate.Definition, evaluationEntityRoot, features);
		}

		public EvaluationTemplateData OpenEvaluationTemplateFromPublishedProcedureAndCreateEvaluationTemplateEntity(Guid publishedProcedureId, int publishedProcedureVersion)
		{
			// Same steps as opening by id, except the template is looked up by published procedure
			// id and version.
			EvaluationTemplate evaluationTemplate = EvaluationTemplates.OpenEvaluationTemplateFromPublishedProcedure(publishedProcedureId, publishedProcedureVersion);

			if (evaluationTemplate == null)
			{
				return null;
			}

			EvaluationEntityRoot evaluationEntityRoot = null;
			if (evaluationTemplate.Definition != null)
			{
				evaluationEntityRoot = new EvaluationEntityVersionConverter().ConvertToEvaluationEntityRootFrom(evaluationTemplate.Definition);
			}

			List<Feature> features = FeatureMapper.GetFeatures(evaluationTemplate.FeatureValues.ToList());

			return new EvaluationTemplateData(evaluationTemplate.Name, evaluationTemplate.Description, evaluationTemplate.Definition, evaluationEntityRoot, features);
		}

		public OpenResult PreviewEvaluationTemplate(PredefinedEvaluationMethodFile predefinedEvaluationMethodFile, string name, string description)
		{
			ProgressService.UpdateIndeterminate();

			var converter = new EvaluationEntityVersionConverter();
			// MethodContent holds the same definition text that SavePredefinedEvaluationMethod
			// writes, so it is converted exactly like a stored template definition.
			var evaluationEntity = converter.ConvertToEvaluationEntityRootFrom(predefinedEvaluationMethodFile.MethodContent).EvaluationEntity;
			List<ReportPointDefinitionEntity> reportPointDefinitionEntities = evaluationEntity?.ReportPointDefinitions;
			// An entity without report point definitions gives the loader a null model instead of
			// an empty one.
			ReportPointDefinitionsModel reportPointDefinitionModels = reportPointDefinitionEntities != null ? ReportPointDefinitionsMapper.ToModel(reportPointDefinitionEntities) : null;

			EvaluationLoader.PreviewEvaluationMethod(evaluationEntity, reportPointDefinitionModels, name, description);
			// Always reports OK; failures surface as exceptions.
			return OpenResult.OK;
		}

		protected Guid GetEvaluationTemplateGuid(Guid folderId, string evaluationTemplateName)
		{
			return EvaluationTemplates.GetEvaluationTemplateGuid(folderId, evaluationTemplateName);
		}

		/// <summary>
		/// Protected alias for derived classes; it behaves exactly like the public open method.
		/// </summary>
		protected EvaluationTemplateData OpenEvaluationTemplate(Guid evaluationTemplateId)
		{
			return OpenEvaluationTemplateAndCreateEvaluationTemplateEntity(evaluationTemplateId);
		}

		public bool SaveEvaluationTemplate(EvaluationEntity evaluationTemplateEntity, string name, Guid folderId, string description, IEnumerable<Feature> usedFeatures)
		{
			// Overwrites the entity's report point definitions with the generator's current ones;
			// a null entity skips this step and is passed on to the save unchanged.
			AddReportPointDefinitionsToEvaluationEntity(evaluationTemplateEntity);
			EvaluationTemplates.SaveEvaluationTemplate(evaluationTemplateEntity, folderId, name, description, usedFeatures);
			// True whenever the storage call returns without throwing.
			return true;
		}

		private void AddReportPointDefinitionsToEvaluationEntity(EvaluationEntity evaluationEntity)
		{
			if (evaluationEntity != null)
			{
				evaluationEntity.ReportPointDefinitions = ReportPointDefinitionEntitiesFromModel(ReportPointGenerator.ReportPointDefinitions);
			}
		}

		public bool SavePublishedEvaluationMethod(Guid publishedProcedureId, int version, string name, Guid folderId, string description)
		{
			// Copies a published procedure's method, with its features, into an ordinary template
			// in the given folder under a new name and description.
			EvaluationTemplate evaluationTemplate = EvaluationTemplates.OpenEvaluationTemplateFromPublishedProcedure(publishedProcedureId, version);
			if (evaluationTemplate == null)
			{
				return false;
			}

			EvaluationEntityRoot evaluationEntityRoot = null;
			if (evaluationTemplate.Definition != null)
			{
				evaluationEntityRoot = new EvaluationEntityVersionConverter().ConvertToEvaluationEntityRootFrom(evaluationTemplate.Definition);
			}

			// A published template without definition text saves nothing but still returns true;
			// false only means the procedure and version were not found.
			if (evaluationEntityRoot != null)
			{
				var features = FeatureMapper.GetFeatures(evaluationTemplate.FeatureValues.ToList());
				EvaluationTemplates.SaveEvaluationTemplate(evaluationEntityRoot.EvaluationEntity, folderId, name, description, features);
			}
			return true;
		}

		public ReportPointDefinitionsModel ReportPointDefinitionsModelFromEntity(List<ReportPointDefinitionEntity> entities)
		{
			// Null in gives null out, so templates without report point definitions pass through
			// without mapping.
			if (entities == null)
			{
				return null;
			}
			return ReportPointDefinitionsMapper.ToModel(entities);
		}

		public List<ReportPointDefinitionEntity> ReportPointDefinitionEntitiesFromModel(ReportPointDefinitionsModel model)
		{
			return ReportPointDefinitionsMapper.ToEntities(model);
		}

		protected void RemoveEvaluationTemplate(Guid evaluationTemplateId)
		{
			EvaluationTemplates.RemoveEvaluationTemplate(evaluationTemplateId);
		}

		public OpenResult PreviewEvaluationTemplate(Guid evaluationTemplateId)
		{
			ProgressService.UpdateIndeterminate();

			EvaluationTemplateData evaluationTemplateData = OpenEvaluationTemplateAndCreateEvaluationTemplateEntity(evaluationTemplateId);
			if (evaluationTemplateData == null)
			{
				// Unlike the open methods, previewing treats a missing template as an error.
				throw new InvalidOperationException("Evaluation template does not exist.");
			}

			// A template without definition text sends a null entity and a null report point model
			// to the loader.
			List<ReportPointDefinitionEntity> reportPointDefinitionEntities = evaluationTemplateData.EvaluationTemplateEntity?.ReportPointDefinitions;
			ReportPointDefinitionsModel reportPointDefinitionModels = ReportPointDefinitionsModelFromEntity(reportPointDefinitionEntities);

			EvaluationLoader.PreviewEvaluationMethod(evaluationTemplateData.EvaluationTemplateEntity, reportPointDefinitionModels, evaluationTemplateData.Name, evaluationTemplateData.Description);
			return OpenResult.OK;
		}

		public OpenResult PreviewPublishedEvaluationTemplate(Guid publisedProcedureId, int version)
		{
			ProgressService.UpdateIndeterminate();

			EvaluationTemplateData evaluationTemplateData = OpenEvaluationTemplateFromPublishedProcedureAndCreateEvaluationTemplateEntity(publisedProcedureId, version);
			if (evaluationTemplateData == null)
			{
				throw new InvalidOperationException("Evaluation template does not exist.");
			}

			List<ReportPointDefinitionEntity> reportPointDefinitionEntities = evaluationTemplateData.EvaluationTemplateEntity?.ReportPointDefinitions;
			ReportPointDefinitionsModel reportPointDefinitionModels = reportPointDefinitionEntities != null ? ReportPointDefinitionsMapper.ToModel(reportPointDefinitionEntities) : null;

			EvaluationLoader.PreviewEvaluationMethod(evaluationTemplateData.EvaluationTemplateEntity, reportPointDefinitionModels, evaluationTemplateData.Name, evaluationTemplateData.Description);
			return OpenResult.OK;
		}

		public void SavePredefinedEvaluationMethod(Guid evaluationMethodId, FileSystemInfo file, string description)
		{
			// Exports the stored template's name and definition text together with the newly given
			// description.
			EvaluationTemplateData evalTemplate = OpenEvaluationTemplate(evaluationMethodId);
            SavePredefinedEvaluationMethod(file, description, evalTemplate.Name, evalTemplate.Definition);
		}

		private void SavePredefinedEvaluationMethod(FileSystemInfo file, string description, string methodName, string methodDefinitionXml)
		{
			var predefinedEvaluationMethodFileEntityRoot = new PredefinedEvaluationMethodFileEntityRoot
			{
				PredefinedEvaluationMethodFileEntity = new PredefinedEvaluationMethodFileEntity()
				{
					Name = methodName,
					Description = description,
					MethodContent = methodDefinitionXml
				}
			};

			// Written as UTF-32 text, replacing any existing file at that path.
			File.WriteAllText(file.FullName, _predefinedMethodSerializer.ToXmlString(predefinedEvaluationMethodFileEntityRoot), Encoding.UTF32);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is interpreted as a non method file")]
		public PredefinedEvaluationMethodFile OpenPredefinedEvaluationMethod(string xmlContent)
		{
			try
			{
				// Any failure, including malformed XML or content of another shape, returns null,
				// which callers read as "not a method file".
				return new PredefinedEvaluationMethodFile(_predefinedMethodSerializer.ParseXml(xmlContent).PredefinedEvaluationMethodFileEntity);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Standard dispose pattern, so derived classes can extend cleanup by overriding
			// Dispose(bool).
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && EvaluationTemplateService != null)
			{
				EvaluationTemplateService.Dispose();
				// Clearing the field means a later read of the property creates a fresh service
				// instead of returning the disposed one.
				EvaluationTemplateService = null;
			}
		}
	}
}
