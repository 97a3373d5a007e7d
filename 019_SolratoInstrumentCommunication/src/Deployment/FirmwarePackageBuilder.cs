using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.InstrumentCommunication.EventArgs;

namespace Solrato.InstrumentCommunication.Deployment
{
    /// <summary>
    /// Fills a FirmwarePackage from a binary folder and, when given, a product solution folder.
    /// Problems are collected as errors and warnings rather than thrown, and each is also raised as
    /// an event.
    /// </summary>
    public class FirmwarePackageBuilder
    {
        readonly string _binaryFolder;
        readonly string _productSolutionFolder;
        readonly List<string> _errorList = new List<string>();
        readonly List<string> _warningList = new List<string>();

        public string DeploySourceFolder { get; set; }

        public int ErrorCount { get { return _errorList.Count; } }
        public int WarningCount { get { return _warningList.Count; } }
        public IEnumerable<string> Errors { get { return _errorList; } }
        public IEnumerable<string> Warnings { get { return _warningList; } }

        /// <summary>
        /// Returns null when nothing was reported, otherwise errors first and then warnings, each
        /// under its own heading.
        /// </summary>
        public string GetErrorWarningMessage()
        {
            if (ErrorCount == 0 && WarningCount == 0)
            {
                return null;
            }
            var sb = new StringBuilder();

            if (ErrorCount > 0)
            {
                sb.AppendLine("Errors");
                sb.AppendLine(string.Join("\r\n", _errorList));
                sb.AppendLine("");
            }
            if (WarningCount > 0)
            {
                sb.AppendLine("Warnings");
                sb.AppendLine(string.Join("\r\n", _warningList));
                sb.AppendLine("");
            }
            return sb.ToString();
        }

        public event EventHandler<StatusMessageEventArgs> Warning;
        public event EventHandler<StatusMessageEventArgs> Error;

        public FirmwarePackageBuilder(string binaryFolder)
        {
            _binaryFolder = binaryFolder;
            _productSolutionFolder = null;
        }

        public FirmwarePackageBuilder(string binaryFolder, string productSolutionFolder)
            : this(binaryFolder)
        {
            _productSolutionFolder = productSolutionFolder;
        }

        /// <summary>
        /// Use the files from specified folder instead of from the Deploy folders
        /// </summary>
        /// <param name="useDeployFolder"></param>
        /// <returns></returns>
        public FirmwarePackageBuilder WithDeployFolder(string useDeployFolder)
        {
            // Null resets to the default Deploy folder; a folder that does not exist records an
            // error and is still used, so a build that adds the Deploy files reports it and fails.
            if (useDeployFolder == null)
            {
                DeploySourceFolder = null;
                return this;
            }
            if (!Directory.Exists(useDeployFolder))
            {
                OnError(string.Format("Cannot find requested \"{0}\" folder containing the files to deploy", useDeployFolder));
            }
            DeploySourceFolder = useDeployFolder;

            return this;
        }

        /// <summary>
        /// Reads the instrument types from Product/Product.h as a list separated by ';' or ','; for
        /// example "A;B,C" gives A, B and C.
        /// </summary>
        List<string> GetInstrumentTypes(string productSolutionFolder)
        {
            var productHFileName = Path.Combine(productSolutionFolder, "Product/Product.h");
            if (!File.Exists(productHFileName))
            {
                OnError(string.Format("Cannot find required \"{0}\" file", productHFileName));
                return new List<string>(new[] { "#NA" });
            }
            // The header file is read as code page 1252 so non-ASCII bytes decode the same way
            // every time.
            var productH = File.ReadAllText(productHFileName, Encoding.GetEncoding(1252));
            var match = Regex.Match(productH, @"^\s*#define\s+PRODUCT_InstrumentTypes\s+L?""([^""]*)""", RegexOptions.Multiline);
            if (!match.Success)
            {
                // If the device is not updated yet fallback to old instrument type
                OnWarning(string.Format("\"#define PRODUCT_InstrumentTypes L\"xxx\"\" was not found in \"{0}\"", productHFileName));

                // Falls back to PRODUCT_NAME as the only instrument type when
                // PRODUCT_InstrumentTypes is absent, which is only a warning.
                match = Regex.Match(productH, @"^\s*#define\s+PRODUCT_NAME\s+L?""([^""]*)""", RegexOptions.Multiline);

                if (!match.Success)
                {
                    OnError(string.Format("\"#define PRODUCT_NAME L\"xxx\"\" was not found in \"{0}\"", productHFileName));
                    // "#NA" keeps the list non-empty after the error is recorded.
                    return new List<string>(new[] { "#NA" });
                }
            }

            return new List<string>(match.Groups[1].Value.Split(";,".ToArray()));
        }

        /// <summary>
        /// Build by-products that are never deployed. A .manifest file is kept only when its name
        /// starts with "Microsoft".
        /// </summary>
        bool IsJunkBinaryFile(string fileName)
        {
            var ext = Path.GetExtension(fileName) ?? "";
            if (new[] { ".bsc", ".exp", ".lib", ".ilk", ".pdb", ".map", ".a" }.Contains(ext, StringComparer.InvariantCultureIgnoreCase))
                return true;

            if (ext.Equals(".manifest", StringComparison.OrdinalIgnoreCase))
            {
                if (!(Path.GetFileName(fileName) ?? "").StartsWith("Microsoft", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        void AddDataFilesFromSubFolderToPackage(FirmwarePackage package, string packageFolder, string diskFolder)
        {
            foreach (var fileName in Directory.GetFiles(diskFolder, "*.*", SearchOption.TopDirectoryOnly))
            {
                var targetPackageFileName = string.Format("/{0}/{1}", packageFolder, Path.GetFileName(fileName));
                package.AddFile(fileName, targetPackageFileName, "application/octet-stream");
            }
            // Simulator packages also take files from a "Simulator" subfolder and add them under
            // the same package folder, so a file there can share a name with one in the parent
            // folder.
            if (package.Header.IsSimulator)
            {
                // For simulators we also look for a specific sub folder Simulator
                var simulatorFolder = Path.Combine(diskFolder, "Simulator");
                if (Directory.Exists(simulatorFolder))
                    AddDataFilesFromSubFolderToPackage(package, packageFolder, simulatorFolder);
            }
        }

        void AddDataFilesFromDeployFolderToPackage(FirmwarePackage package, string productSolutionFolder)
        {
            // An explicit DeploySourceFolder replaces <solution>\Deploy. Each top-level subfolder
            // becomes a package folder of the same name, and only files directly inside it are
            // added.
            var deployFolder = DeploySourceFolder ?? Path.Combine(productSolutionFolder, "Deploy");

            if (!Directory.Exists(deployFolder))
            {
                OnError(string.Format("Cannot find required \"{0}\" directory containing the files to deploy", deployFolder));
                return;
            }
            foreach (var folderName in Directory.GetDirectories(deployFolder, "*.*", SearchOption.TopDirectoryOnly))
            {
                var packageFolder = Path.GetFileName(folderName);
                AddDataFilesFromSubFolderToPackage(package, packageFolder, folderName);
            }
        }

        bool ValidateConstructorArguments()
        {
            bool validationResult = true;

            if (!Directory.Exists(_binaryFolder))
            {
                OnError(string.Format("Binary folder: \"{0}\" does not exist", _binaryFolder));
                validationResult = false;
            }
            if (!string.IsNullOrWhiteSpace(_productSolutionFolder))
            {
                if (!Directory.Exists(_productSolutionFolder))
                {
                    OnError(string.Format("Product solution folder: \"{0}\" does not exist", _productSolutionFolder));
                    validationResult = false;
                }
            }
            return validationResult;
        }

        /// <summary>
        /// Builds a firmware package from the already constructed binary folder and optionally the constructed Product Solution folder
        ///
        /// After the call you can query the ErrorCount/WarningCount to see whether the package building encountered any problems. There are three
        /// convenient methods for adding the errors to some log for user display.
        /// </summary>
        /// <returns></returns>
        public bool BuildFirmwarePackage(FirmwarePackage packageToBeFilled)
        {
            // Lists are cleared first so that ErrorCount and WarningCount describe only this
            // build.
            _errorList.Clear();
            _warningList.Clear();

            if (!ValidateConstructorArguments())
                return false;

            var requiredBinaryFileSet = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            var diskFileNames = new List<string>();
            diskFileNames.AddRange(Directory.GetFiles(_binaryFolder, "*.*", SearchOption.TopDirectoryOnly));

            foreach (var fullFileName in diskFileNames)
            {
                var fileName = Path.GetFileName(fullFileName) ?? "";

                if (IsJunkBinaryFile(fullFileName))
                    continue;

                // Files with names the package rejects are left out with a warning, and they are
                // not counted as required files.
                if (!FirmwarePackage.IsFileNameValid(fileName))
                {
                    OnWarning(string.Format("Invalid binary file name \"{0}\", it will be excluded from the package", fullFileName));
                }
                else
                {
                    packageToBeFilled.AddFile(fullFileName, "/bin/" + fileName, "application/octet-stream");
                    // The key is the bare file name compared case-insensitively, so the
                    // required-file check below ignores case.
                    requiredBinaryFileSet[fileName] = fullFileName;
                }

                //--- get the product information from the "main" .dll
                if (fileName.Equals("Foundation.dll", StringComparison.InvariantCultureIgnoreCase))
                    packageToBeFilled.FillHeaderWithProductInformationFromFile(fullFileName);
            }

            //--- Check that we have the most important files in the set (some others may have been introduced during testing)
            foreach (var requiredBinaryFile in new[] { "Foundation.dll", "CMaster.dll", "Instrument.exe" })
            {
                if (!requiredBinaryFileSet.ContainsKey(requiredBinaryFile))
                {
                    OnError(string.Format("Missing required file: {0}", requiredBinaryFile));
                }
            }

            // Without a solution folder the package holds only binaries; the instrument types stay
            // as the header left them and no Deploy data is added.
            if (!string.IsNullOrEmpty(_productSolutionFolder))
            {
                packageToBeFilled.Header.InstrumentTypes = GetInstrumentTypes(_productSolutionFolder);
                AddDataFilesFromDeployFolderToPackage(packageToBeFilled, _productSolutionFolder);
            }

            return (ErrorCount == 0);
        }

        /// <summary>
        /// Builds a firmware package from the already constructed binary folder and optionally the constructed Product Solution folder
        ///
        /// After the call you can query the ErrorCount/WarningCount to see whether the package building encountered any problems. There are three
        /// convenient methods for adding the errors to some log for user display.
        /// </summary>
        /// <param name="outputFolderOrFileName">Can be a folder in which case the success .fwp is constructed from the version number and data found and saved in the folder or it can be a fileName of a .fwp file</param>
        /// <returns></returns>
        public string BuildFirmwarePackageFile(string outputFolderOrFileName)
        {
            if (!ValidateConstructorArguments())
                return null;

            using (var tempFile = new TempFile("FwP"))
            using (var package = FirmwarePackage.Create(tempFile.FileName))
            {
                // The result is not checked here; the ErrorCount test below decides whether the
                // output is written.
                BuildFirmwarePackage(package);
                var outputFileName = outputFolderOrFileName;
                if (Directory.Exists(outputFolderOrFileName))
                {
                    var fileName = new StringBuilder(package.Header.ProductName);
                    Version ver;
                    if (Version.TryParse(package.Header.ProductVersion, out ver))
                        fileName.AppendFormat("{0}_{1}_{2}_{3}", ver.Major, ver.Minor, ver.Build, ver.Revision);
                    else
                        fileName.Append("_NA_");

                    fileName.Append("-");
                    fileName.Append(package.Header.IsSimulator ? "Simulator" : package.Header.FirmwareType);
                    fileName.Append(".fwp");
                    outputFileName = Path.Combine(outputFolderOrFileName, fileName.ToString());
                }
                package.Dispose();

                if (ErrorCount == 0)
                {
                    // An existing output file is overwritten.
                    File.Copy(tempFile.FileName, outputFileName, true);
                    return outputFileName;
                }
                else
                    return null;
            }
        }

        protected void OnError(string message)
        {
            _errorList.Add(message);
            Error?.Invoke(this, new StatusMessageEventArgs(message));
        }

        protected void OnWarning(string message)
        {
            _warningList.Add(message);
            Warning?.Invoke(this, new StatusMessageEventArgs(message));
        }
    }

}
