/*
 * Builds an in-memory tree of predefined methods from a zip tree view model, and turns one method
 * file's content into an evaluation template model paired with its report point definitions.
 * CreatePredefinedMethodFolderTree starts from an unnamed root and recurses through each
 * DirectoryNode, adding a folder's methods before its subfolders. Each file string is read through
 * _methodReader. Depending on _isLazyParse, the conversion to a template model runs at once, or is
 * deferred to PredefinedMethod, which calls back into CreateEvaluationTemplateModel through
 * IEvaluationTemplateModelFactory. Every method created shares this parser's reader and data
 * service provider.
 */
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.Workflow.Models;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.DataModels;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService
{
    public class PredefinedMethodParser : IEvaluationTemplateModelFactory
    {
        private readonly PredefinedMethodFileReader _methodReader;
        /// <summary>
        /// When true, each PredefinedMethod keeps the read file and this parser, and converts its
        /// content only when its template model is first requested.
        /// </summary>
        private readonly bool _isLazyParse;
        private readonly IPredefinedMethodDataServiceProvider _predefinedMethodDataServiceProvider;

        public PredefinedMethodParser(PredefinedMethodFileReader methodReader, bool isLazyParse, IPredefinedMethodDataServiceProvider predefinedMethodDataServiceProvider)
        {
            _methodReader = methodReader;
            _isLazyParse = isLazyParse;
            _predefinedMethodDataServiceProvider = predefinedMethodDataServiceProvider;
        }

        public PredefinedMethodFolder CreatePredefinedMethodFolderTree(ZipTreeViewModel predefinedMethodsZipTree)
        {
            // The root has a null display name and a null internal name, so only its subfolders
            // carry names; the saver writes only those subfolders.
            var root = new PredefinedMethodFolder(null, null);

            foreach (var subfolder in predefinedMethodsZipTree.FolderRoots)
            {
                var predefinedMethodFolder = CreatePredefinedMethodFolder(subfolder);
                root.AddSubfolder(predefinedMethodFolder);
            }
            return root;
        }

        /// <summary>
        /// Recurses depth-first: all files of the folder become methods in the order of
        /// folder.Files, then each subfolder is built and appended the same way.
        /// </summary>
        private PredefinedMethodFolder CreatePredefinedMethodFolder(DirectoryNode folder)
        {
            var predefinedMethodFolder = new PredefinedMethodFolder(folder.DisplayName, folder.InternalName);

            foreach (var methodFile in folder.Files)
            {
                // methodFile is the file's XML content, not a path; it is handed on as
                // methodFileXml.
                var method = CreatePredefinedMethod(methodFile);
                predefinedMethodFolder.AddMethod(method);
            }

            foreach (var subfolder in folder.Subfolders)
            {
                var subfolderPredefinedMethodFolder = CreatePredefinedMethodFolder(subfolder);
                predefinedMethodFolder.AddSubfolder(subfolderPredefinedMethodFolder);
            }

            return predefinedMethodFolder;
        }

        private PredefinedMethod CreatePredefinedMethod(string methodFileXml)
        {
            return _isLazyParse
                ? CreatePredefinedMethodLazyParse(methodFileXml)
                : CreatePredefinedMethodImmediateParse(methodFileXml);
        }

        /// <summary>
        /// Reads and converts right away, so any conversion failure is thrown while the tree is
        /// being built rather than later.
        /// </summary>
        private PredefinedMethod CreatePredefinedMethodImmediateParse(string methodFileXml)
        {
            var predefinedEvaluationMethodFile = _methodReader.ReadMethodFromXml(methodFileXml);
            var evaluationTemplateModelAndReportPoints = CreateEvaluationTemplateModel(predefinedEvaluationMethodFile);

            return PredefinedMethod.CreatePredefinedMethod(predefinedEvaluationMethodFile.Name,
                predefinedEvaluationMethodFile.Description,
                evaluationTemplateModelAndReportPoints
                );
        }

        /// <summary>
        /// Only the XML read happens now; this parser is passed as the factory that
        /// PredefinedMethod calls on first access.
        /// </summary>
        private PredefinedMethod CreatePredefinedMethodLazyParse(string methodFileXml)
        {
            var predefinedEvaluationMethodFile = _methodReader.ReadMethodFromXml(methodFileXml);
            return PredefinedMethod.CreatePredefinedMethodLazyParse(predefinedEvaluationMethodFile.Name,
                predefinedEvaluationMethodFile.Description,
                predefinedEvaluationMethodFile,
                this);
        }

        public EvaluationTemplateModelAndReportPoints CreateEvaluationTemplateModel(
            Evaluation.EvaluationManagement.PredefinedEvaluationMethod.PredefinedEvaluationMethodFile
                predefinedEvaluationMethodFile)
        {
            // MethodContent is converted by the entity version converter into a root entity whose
            // EvaluationEntity may be null.
            var evaluationEntityRoot = new EvaluationEntityVersionConverter().ConvertToEvaluationEntityRootFrom(
                predefinedEvaluationMethodFile.MethodContent);

            var evaluationEntity = evaluationEntityRoot.EvaluationEntity;

            // A missing entity leaves both parts of the result null, so the method's
            // EvaluationTemplateModel is null and the saver writes no method content for it.
            var evaluationTemplateModel = evaluationEntity != null
                ? EvaluationFactory.CreateEvaluationTemplateModel(evaluationEntity)
                : null;
            // Report points are converted only when the entity and its definitions both exist, so
            // a non-null template model can still come with a null ReportPointDefinitionsModel.
            var reportPointDefinitions = evaluationEntity?.ReportPointDefinitions;
            var reportPointDefinitionsModel = reportPointDefinitions != null
                ? _predefinedMethodDataServiceProvider.ReportPointDefinitionsModelFromEntity(reportPointDefinitions)
                : null;
            return new EvaluationTemplateModelAndReportPoints(evaluationTemplateModel, reportPointDefinitionsModel);
        }
    }

    /// <summary>
    /// Immutable pair that carries one converted template model and its report point definitions;
    /// either part may be null.
    /// </summary>
    public class EvaluationTemplateModelAndReportPoints
    {
        public EvaluationTemplateModel EvaluationTemplateModel { get; }

        public ReportPointDefinitionsModel ReportPointDefinitionsModel { get; }

        public EvaluationTemplateModelAndReportPoints(EvaluationTemplateModel evaluationTemplateModel,
            ReportPointDefinitionsModel reportPointDefinitionsModel)
        {
            EvaluationTemplateModel = evaluationTemplateModel;
            ReportPointDefinitionsModel = reportPointDefinitionsModel;
        }
    }
}
