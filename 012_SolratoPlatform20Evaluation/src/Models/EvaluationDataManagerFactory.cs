/*
 * Assembles an EvaluationDataManager from the services the caller passes in, plus the parts it
 * creates itself. These are a template data manager that shares the caller's loader, report point
 * generator, security handler and progress service, a new service factory, the full path of the
 * predefined fitting models file, and a chain of artifact signature objects. The signature chain
 * is built on the security handler's connection string and the current user's name, so CurrentUser
 * must be set before this is called. Otherwise reading Name throws a NullReferenceException.
 */
using System;
using System.Configuration;
using System.IO;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.Services;
using Solrato.Platform20.Evaluation.Services.Interfaces;

namespace Solrato.Platform20.Evaluation.Models
{
    internal class EvaluationDataManagerFactory
    {
        internal static EvaluationDataManager CreatEvaluationDataManager(IEvaluationLoader evaluationLoader,
            IReportPointGenerator reportPointGenerator, IDespiker despiker, IProgressService progressService,
            ISecurityHandler securityHandler, ICurveRelationships curveRelationships,
            IEvaluationEntityMapper gxpToNonGxpMapper, bool isDualInjectionFeatureAvailable)
        {
            var templateDataManager = new EvaluationTemplateDataManager(evaluationLoader, reportPointGenerator, securityHandler, progressService);
            var serviceFactory = new EvaluationServiceFactory();
            return new EvaluationDataManager(templateDataManager, serviceFactory, 
                evaluationLoader, reportPointGenerator, despiker, progressService, 
                securityHandler, curveRelationships, gxpToNonGxpMapper, GetPredefinedFittingModelsFilename(), isDualInjectionFeatureAvailable,
                new EvaluationArtifactSignatureProvider(new ArtifactSignatureDataProvider(new ArtifactSignaturesDataManager(
                    new ArtifactSignatureService(securityHandler.DatabaseConnectionString, securityHandler.CurrentUser.Name)))));
        }

        private static string GetPredefinedFittingModelsFilename()
        {
            // DirectoryInfo turns the base directory into its full path. The filename then comes
            // from the appSettings section of the application configuration file.
            var installationLocation = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).FullName;
            var filename = ConfigurationManager.AppSettings.Get("PredefinedFittingModelsFilename");
            // A missing app setting gives null, and Path.Combine then throws ArgumentNullException.
            // An absolute setting value replaces the directory altogether.
            return Path.Combine(installationLocation, filename);
        }
    }
}
