/*
 * Writes a PredefinedMethodFolder tree to disk as a folder named PredefinedMethods under a given
 * path, and can add a tab-separated license mapping file and a zip of that folder.
 * SaveAllPredefinedMethods deletes any existing folder, recreates it, then recurses through the
 * root's subfolders, writing each method as a numbered XML file. Each method's template model is
 * mapped back to an entity, its report points are reattached through the provider, and the result
 * is serialized by the version converter and wrapped in a method file entity written as UTF-32.
 * SaveLicenseMappingsFile and CreateZipFromFolder resolve the same folder, so it must already
 * exist when they run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using Solrato.Platform20.Common.Resources.Components.ZipTreeView;
using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.PredefinedEvaluationMethod;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.DataModels;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.DataService
{
    public class PredefinedMethodSaver
    {
        private const string PredefinedMethodsRootFolderName = "PredefinedMethods";
        private const string LicenseMappingFileName = "LicenseMapping.txt";

        private readonly IPredefinedMethodDataServiceProvider _predefinedMethodDataServiceProvider;
        private readonly XmlSerializer<PredefinedEvaluationMethodFileEntityRoot>
            _predefinedMethodSerializer = new XmlSerializer<PredefinedEvaluationMethodFileEntityRoot>();

        public PredefinedMethodSaver(IPredefinedMethodDataServiceProvider predefinedMethodDataServiceProvider)
        {
            _predefinedMethodDataServiceProvider = predefinedMethodDataServiceProvider;
        }

        /// <summary>
        /// Deletes the previous PredefinedMethods folder recursively first, so methods or folders
        /// removed from the tree leave no stale files behind.
        /// </summary>
        public void SaveAllPredefinedMethods(string folderPath, PredefinedMethodFolder rootFolder)
        {
            folderPath = Path.Combine(folderPath, PredefinedMethodsRootFolderName);
            if (Directory.Exists(folderPath))
            {
                Directory.Delete(folderPath, true);
            }

            Directory.CreateDirectory(folderPath);
            // The root has no name of its own, so writing starts with its subfolders directly
            // inside PredefinedMethods.
            foreach (var subfolder in rootFolder.Subfolders)
            {
                SavePredefinedMethodFolder(folderPath, subfolder);
            }
        }

        /// <summary>
        /// Each item becomes one line: its path, a tab, then its licenses joined by tabs. Lines are
        /// separated by CRLF with no trailing newline; for example, two licenses L1 and L2 give
        /// "path\tL1\tL2". An empty list leaves content null, which WriteAllText writes as an empty
        /// file.
        /// </summary>
        public static void SaveLicenseMappingsFile(string folderPath, List<LicenseMappingItem> licenseMappingFileContent)
        {
            folderPath = Path.Combine(folderPath, PredefinedMethodsRootFolderName);
            var fileInfo = new FileInfo(Path.Combine(folderPath, LicenseMappingFileName));
            string content = null;

            foreach (var line in licenseMappingFileContent)
            {
                if (content != null)
                {
                    content += "\r\n";
                }
                content += $"{line.FilePath}\t{string.Join("\t", line.Licenses)}";
            }

            File.WriteAllText(fileInfo.FullName, content);
        }

        /// <summary>
        /// Creates PredefinedMethods.zip next to the folder. Any existing zip is deleted first
        /// because ZipFile.CreateFromDirectory throws when the destination file already exists.
        /// </summary>
        public static void CreateZipFromFolder(string folderPath)
        {
            folderPath = Path.Combine(folderPath, PredefinedMethodsRootFolderName);
            var zipFile = $"{folderPath}.zip";

            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }

            ZipFile.CreateFromDirectory(folderPath, zipFile);
        }

        private void SavePredefinedMethodFolder(string parentFolderPath, PredefinedMethodFolder predefinedMethodFolder)
        {
            // Numbering restarts at 1 in each folder, so file names keep the order of Methods
            // within that folder.
            var fileNumber = 0;
            var currentFolderPath = Path.Combine(parentFolderPath, predefinedMethodFolder.Name);
            Directory.CreateDirectory(currentFolderPath);

            foreach (var predefinedMethod in predefinedMethodFolder.Methods)
            {
                fileNumber++;
                var fileName = FormatFileName(fileNumber, predefinedMethod);
                var file = new FileInfo(Path.Combine(currentFolderPath, fileName));

                SavePredefinedMethod(file, predefinedMethod);
            }

            foreach (var subfolder in predefinedMethodFolder.Subfolders)
            {
                SavePredefinedMethodFolder(currentFolderPath, subfolder);
            }
        }

        /// <summary>
        /// Numbers below 10 get a leading zero: method 3 named "Kinetics" gives "03 Kinetics.xml",
        /// and 12 gives "12 Kinetics.xml". A "/" in the name becomes "&amp;#47;" so the name cannot
        /// add a directory level.
        /// </summary>
        private static string FormatFileName(int methodNumber, PredefinedMethod predefinedMethod)
        {
            var fileName =
                $"{(methodNumber < 10 ? "0" + methodNumber.ToString(CultureInfo.InvariantCulture) : methodNumber.ToString(CultureInfo.InvariantCulture))} {predefinedMethod.Name}.xml";
            return fileName.Replace("/", "&#47;");
        }

        private void SavePredefinedMethod(FileSystemInfo file, PredefinedMethod predefinedMethod)
        {
            // A method with no template model maps to a null entity; report points are attached
            // only when an entity exists, and the method content written is then null.
            EvaluationEntity evaluationEntity = predefinedMethod.EvaluationTemplateModel != null
                ? EvaluationTemplateMapper.MapToEntity(predefinedMethod.EvaluationTemplateModel)
                : null;

            if (evaluationEntity != null)
            {
                evaluationEntity.ReportPointDefinitions =
                    _predefinedMethodDataServiceProvider.ReportPointDefinitionEntitiesFromModel(
                        predefinedMethod.ReportPointDefinitionsModel);
            }

            var evaluationEntityRoot = new EvaluationEntityRoot
            {
                EvaluationEntity = evaluationEntity
            };

            var methodDefinitionXml = evaluationEntity != null
                ? EvaluationEntityVersionConverter.GetEvaluationEntityXmlFrom(evaluationEntityRoot)
                : null;

            SavePredefinedEvaluationMethod(file, predefinedMethod.Description, predefinedMethod.Name, methodDefinitionXml);
        }

        private void SavePredefinedEvaluationMethod(FileSystemInfo file,string description, string methodName, string methodDefinitionXml)
        {
            var evaluationMethodEntityRoot = new PredefinedEvaluationMethodFileEntityRoot
            {
                PredefinedEvaluationMethodFileEntity = new PredefinedEvaluationMethodFileEntity
                {
                    Name = methodName,
                    Description = description,
                    MethodContent = methodDefinitionXml
                }
            };

            // The entity root is serialized to an XML string and written with UTF-32 encoding,
            // replacing any file of that name.
            File.WriteAllText(file.FullName, _predefinedMethodSerializer.ToXmlString((evaluationMethodEntityRoot)), Encoding.UTF32);
        }
    }
}
