/*
 * Holds the editor's state: the parsed folder tree of predefined methods and the license mapping
 * entries. Both are filled by loading a zip archive, either the system archive or one at a given
 * path. Loading passes through the reader, which yields a zip tree, and then the parser, which
 * builds the folder tree from it. Saving writes that state back into a folder and zips it. Two
 * static helpers build a preview model and compare evaluation items without touching the loaded
 * state.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.DataModels;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models
{
    /// <summary>
    /// Model manager class for the predefined method editor.
    /// </summary>
    public class PredefinedMethodEditorModel
    {
        #region Properties

        private readonly PredefinedMethodZipArchiveReader _zipArchiveReader;
        private readonly PredefinedMethodParser _predefinedMethodParser;
        private readonly PredefinedMethodSaver _predefinedMethodSaver;

        /// <summary>
        /// Null until one of the load methods runs; each later load replaces it.
        /// </summary>
        public PredefinedMethodFolder RootFolder { get; private set; }

        public List<LicenseMappingItem> LicenseMappingFileContent { get; private set; }

        #endregion

        #region Constructors

        public PredefinedMethodEditorModel
        (
            PredefinedMethodZipArchiveReader zipArchiveReader,
            PredefinedMethodParser predefinedMethodParser,
            PredefinedMethodSaver predefinedMethodSaver
        )
        {
            // The collaborators are stored as given, with no null checks. The reader and parser
            // serve loading, and the saver instance serves only the method tree when saving.
            _zipArchiveReader = zipArchiveReader;
            _predefinedMethodParser = predefinedMethodParser;
            _predefinedMethodSaver = predefinedMethodSaver;
        }

        #endregion

        #region Public methods

        public void LoadSystemPredefinedMethodZipArchive()
        {
            var predefinedMethodsZipTree = _zipArchiveReader.OpenSystemPredefinedMethodZipArchive();

            ReadZipTree(predefinedMethodsZipTree);
        }

        public void LoadPredefinedMethodZipArchive(string filePath)
        {
            var predefinedMethodsZipTree = _zipArchiveReader.OpenPredefinedMethodZipArchive(filePath);

            ReadZipTree(predefinedMethodsZipTree);
        }

        /// <summary>
        /// Uses RootFolder and LicenseMappingFileContent as set by the last load, so a load must
        /// come first. Zipping runs last, after the method tree and the license mappings file are
        /// both written into folderPath.
        /// </summary>
        public void SaveAllPredefinedMethods(string folderPath)
        {
            _predefinedMethodSaver.SaveAllPredefinedMethods(folderPath, RootFolder);
            PredefinedMethodSaver.SaveLicenseMappingsFile(folderPath, LicenseMappingFileContent);
            PredefinedMethodSaver.CreateZipFromFolder(folderPath);
        }

        public static EvaluationMethodPreviewModel CreateEvaluationMethodPreviewModel(PredefinedMethod predefinedMethod)
        {
            // If the method has no report point definitions model, or that model has no list, an
            // empty list is passed instead, so the preview always receives a list.
            var reportPointDefinitions = predefinedMethod.ReportPointDefinitionsModel?.ReportPointDefinitions ?? new List<EvaluationManagement.ReportPointDefinition.ReportPointDefinitionModel>();
            return new EvaluationMethodPreviewModel(predefinedMethod.EvaluationTemplateModel, reportPointDefinitions, predefinedMethod.Name, predefinedMethod.Description);
        }

        /// <summary>
        /// Delegates to EvaluationItemComparer. The result pairs an equality flag with a message.
        /// </summary>
        public static ComparisonResult CompareEvaluationItems(EvaluationManagement.Item.EvaluationItemBaseTemplateModel evalItem1, EvaluationManagement.Item.EvaluationItemBaseTemplateModel evalItem2)
        {
            return EvaluationItemComparer.CompareEvaluationItems(evalItem1, evalItem2);
        }

        #endregion

        #region Private methods

        private void ReadZipTree(ZipTreeViewModel predefinedMethodsZipTree)
        {
            // Both properties are replaced together from the same zip tree, so after any load they
            // come from one archive.
            RootFolder = _predefinedMethodParser.CreatePredefinedMethodFolderTree(predefinedMethodsZipTree);
            LicenseMappingFileContent = predefinedMethodsZipTree.LicenseFileContent;
        }

        #endregion
    }

    public class ComparisonResult
    {
        public bool IsEqual { get; }
        public string Message { get; }

        public ComparisonResult(bool isEqual, string message)
        {
            IsEqual = isEqual;
            Message = message;
        }
    }
}
