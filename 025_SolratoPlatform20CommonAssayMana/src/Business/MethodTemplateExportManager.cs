/*
 * Saves a method template as a *.method.config file. The user picks a path, seeded from the folder
 * item's name with invalid file-name characters removed. A worker thread then loads the method
 * with all its relations and rewrites the definition of an immobilization template so IsCustomMode
 * is false. It wraps the result in a hand-built configuration XML layout and writes it to disk.
 * The progress display is relabelled along the way and closed when the worker ends, whether or not
 * it succeeded.
 */
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public static class MethodTemplateExportManager
    {
        public static async void ExportControlMethodTemplateDefinition(FolderItemViewModel folderItem, IDialogService dialogService, IProgressService progressService,
            string databaseConnectionString)
        {
            // Each invalid character is removed from the name in turn, so "Run/A" becomes "RunA".
            var fileName = Path.GetInvalidFileNameChars().Aggregate(folderItem.Name, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), ""));
            // Any result other than true, including null, abandons the export before the progress
            // display is shown.
            if (dialogService.ShowSaveToFileDialog(ref fileName, "B8K method config file (*.method.config) |*.method.config", ".method.config",
                    "Save method configuration to file") != true)
            {
                return;
            }

            // Exceptions from the worker are not caught here; the finally only closes the progress
            // display on the way out.
            try
            {
                progressService.Show("Export method definition to file", "", false);
                progressService.UpdateIndeterminate();
                await Task.Run(() => { SaveMethodDefinitionToFile(folderItem.Id, fileName, progressService, databaseConnectionString); });
            }
            finally
            {
                progressService.Close();
            }
        }

        private static void SaveMethodDefinitionToFile(Guid methodId, string fileName, IProgressService progressService, string databaseConnectionString)
        {
            using (var importExportFasterService = new ImportExportFasterService(databaseConnectionString, false))
            {
                progressService.Show("Exporting method definition", "Exporting method definition to file", false);
                progressService.UpdateIndeterminate();

                // The whole method graph is loaded before any XML is touched.
                var method = importExportFasterService.GetMethodIncludingAllRelations(methodId);

                // If this is a factory method it has to be exported with IsCustomMode = false, so that
                // it will be created as a method template when it is imported (IsCustomMode = true
                // will cause a method to be created instead)
                if (method.MethodTemplateType == MethodTemplateType.Immobilization)
                {
                    // XName.Get without a namespace matches only IsCustomMode elements that have
                    // no namespace. First() throws InvalidOperationException if there is no such
                    // element.
                    var methodDefinition = XElement.Parse(method.Definition);
                    var isCustomMode = methodDefinition.Descendants(XName.Get("IsCustomMode")).First();
                    // The comparison ignores case, so "True" and "TRUE" are both reset. Any other
                    // value is left as it is.
                    if (isCustomMode.Value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
                    {
                        isCustomMode.Value = "false";
                        // The definition is re-serialized only when the flag actually changed.
                        method.Definition = methodDefinition.ToString();
                    }
                }
                var methodConfigFileContent = ParseHeadersAndEnding(method);

                File.WriteAllText(fileName, methodConfigFileContent);
            }
        }

        /// <summary>
        /// Builds the file text: a configuration root holding the run protocol, an escaped name and
        /// description, the template type, the definition and the application id. For example, a
        /// name "A&amp;B" is written as "A&amp;amp;B".
        /// </summary>
        private static string ParseHeadersAndEnding(DAL.Entity.Models.MethodTemplate method)
        {
            // Ensure that the definition is correctly formatted (with indentation).
            var methodDefinition = XElement.Parse(method.Definition);
            // The file layout is built by hand; the run protocol and application are inserted
            // verbatim, while the name and description are XML-escaped.
            var contentBuilder = new StringBuilder("<?xml version=\"1.0\"?>\n\n<configuration >\n<noteBook>\n<runProtocol >\n");
            contentBuilder.Append(method.RunProtocol);
            contentBuilder.Append("</runProtocol>\n</noteBook>\n<description>\n<name>");
            contentBuilder.Append(SecurityElement.Escape(method.Name));
            contentBuilder.Append("</name>\n<description>");
            contentBuilder.Append(SecurityElement.Escape(method.Description));
            contentBuilder.Append("</description>\n<methodTemplateType>");
            // The enum is appended through ToString, so its member name is written, not its
            // number.
            contentBuilder.Append(method.MethodTemplateType);
            contentBuilder.Append("</methodTemplateType>\n</description>\n<methodDefinition>");
            // Appending the XElement writes its indented ToString form.
            contentBuilder.Append(methodDefinition);
            contentBuilder.Append("\n</methodDefinition>\n<applicationDefinition>\n<methodFactoryId>");
            // Application is written as-is, unescaped, inside methodFactoryId.
            contentBuilder.Append(method.Application);
            contentBuilder.Append("</methodFactoryId>\n</applicationDefinition>\n</configuration>");
            return contentBuilder.ToString();
        }
    }
}
