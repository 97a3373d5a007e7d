/*
 * Holds the firmware deployment options read through data contract serialization, with defaults
 * applied both on construction and before deserialization so that members absent from the input
 * keep their default values. After loading, CleanupAfterDeserialization turns multi-line list
 * values into semicolon-separated ones and turns blank strings into empty ones.
 * ValidateDeploymentSettings then checks the required paths and that their variables are defined
 * in a given Variables set. ToString reports every value, optionally with the path fields expanded
 * through the same Variables type.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using Solrato.InstrumentCommunication.Deployment;
using Solrato.InstrumentCommunication.Internal;

namespace Solrato.InstrumentCommunication
{
    [DataContract]
    public class DeploymentSettings
    {
        [DataMember(IsRequired=false)]
        public bool AutoDeploy
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public string BackupDirectory
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public bool ConnectionFailureOnStartupErrors
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public string DeployFiles
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public string DeploymentLogFile
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public int DeploymentLogSize
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public string DeploymentPreparationCommands
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public string FirmwarePath
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public string ProductName
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public string SimulatorFirmwarePath
        {
            get;
            set;
        }

        [DataMember(IsRequired=false)]
        public VersionPolicy VersionPolicy
        {
            get;
            set;
        }

        public DeploymentSettings()
        {
            SetDefaults();
        }

        /// <summary>
        /// The data contract serializer does not run the constructor, so this callback assigns the
        /// defaults before member values are read; without it, omitted members would stay null,
        /// false or zero.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            SetDefaults();
        }

        /// <summary>
        /// Path defaults use %Name% placeholders, which ValidateDeploymentSettings requires to be
        /// defined and ToString shows expanded; DeployFiles and ProductName default to empty.
        /// </summary>
        private void SetDefaults()
        {
            this.AutoDeploy = false;
            this.BackupDirectory = @"%LOCALAPPDATA%\Solrato\%InstrumentType%";
            this.ConnectionFailureOnStartupErrors = true;
            this.DeployFiles = @"";
            this.DeploymentLogFile = @"%LOCALAPPDATA%\Solrato\%InstrumentType%\FirmwareDeployment.log";
            // 100 * 1024 = 102400; the value is only stored and printed in this class.
            this.DeploymentLogSize = 100 * 1024;
            this.DeploymentPreparationCommands = "Kill a";
            this.FirmwarePath = "%DllPath%";
            this.ProductName = "";
            this.SimulatorFirmwarePath = "%DllPath%";
            this.VersionPolicy = InstrumentCommunication.VersionPolicy.Disabled;
        }

        /// <summary>
        /// Neither the constructor nor the deserializing callback calls this, so the caller runs it
        /// once loading finishes. Null and whitespace-only strings all end up empty, so later code
        /// sees no nulls.
        /// </summary>
        public void CleanupAfterDeserialization()
        {
            // Matches one or more line-break characters, the start of the next line and any
            // indentation, so a value written one entry per line collapses to single separators.
            // For example "\r\n  a.dll\r\n  b.dll\r\n" becomes ";a.dll;b.dll;" here and
            // "a.dll;b.dll" after the trim below; since \s includes line breaks, blank lines are
            // absorbed too.
            Regex newLineRegex = new Regex(@"[\r\n]+^\s*", RegexOptions.Multiline | RegexOptions.Compiled);

            // Clean up files
            if (!string.IsNullOrWhiteSpace(DeployFiles))
            {
                DeployFiles = newLineRegex.Replace(DeployFiles, ";");
                // Removes separators left by leading or trailing line breaks, and also any
                // semicolons already present at either end of the input.
                DeployFiles = DeployFiles.Trim(';');
            }
            else
            {
                DeployFiles = "";
            }
            if (!string.IsNullOrWhiteSpace(DeploymentPreparationCommands))
            {
                DeploymentPreparationCommands = newLineRegex.Replace(DeploymentPreparationCommands, ";");
                DeploymentPreparationCommands = DeploymentPreparationCommands.Trim(';');
            }
            else
            {
                DeploymentPreparationCommands = "";
            }

            // Whitespace-only values become empty here; ValidateDeploymentSettings still reports
            // the four required paths as missing when empty.
            if (string.IsNullOrWhiteSpace(BackupDirectory)) BackupDirectory = "";
            if (string.IsNullOrWhiteSpace(FirmwarePath)) FirmwarePath = "";
            if (string.IsNullOrWhiteSpace(ProductName)) ProductName = "";
            if (string.IsNullOrWhiteSpace(SimulatorFirmwarePath)) SimulatorFirmwarePath = "";
            if (string.IsNullOrWhiteSpace(DeploymentLogFile)) DeploymentLogFile = "";   
        }

        /// <summary>
        /// Two passes, each stopping at the first failing field in the order BackupDirectory,
        /// DeploymentLogFile, FirmwarePath, SimulatorFirmwarePath: first for blank values, then for
        /// undefined variables, with DeployFiles checked last in the second pass. On failure it
        /// returns false with the matching exit code and a message naming the field; on success the
        /// outs are None and empty. ProductName and DeploymentPreparationCommands are not checked.
        /// </summary>
        internal bool ValidateDeploymentSettings(Variables useVariables, out string errorMessage, out InstrumentCommunicationExitCodes errorCode)
        {
            string field = null;
            if (String.IsNullOrWhiteSpace(BackupDirectory))
            {
                field = "BackupDirectory";
            }
            else if (String.IsNullOrWhiteSpace(DeploymentLogFile))
            {
                field = "DeploymentLogFile";
            }
            else if (String.IsNullOrWhiteSpace(FirmwarePath))
            {
                field = "FirmwarePath";
            }
            else if (String.IsNullOrWhiteSpace(SimulatorFirmwarePath))
            {
                field = "SimulatorFirmwarePath";
            }

            if (field != null)
            {
                errorCode = InstrumentCommunicationExitCodes.InvalidDeploymentSettings;
                errorMessage = String.Format("DeploymentSetting.{0} is invalid or not specified in alphabetical order in the XML file.", field);
                return false;
            }

            // Check variables
            string variableName;
            if (useVariables.ContainsUndefinedVariables(BackupDirectory, out variableName))
            {
                field = "BackupDirectory";
            }
            else if (useVariables.ContainsUndefinedVariables(DeploymentLogFile, out variableName))
            {
                field = "DeploymentLogFile";
            }
            else if (useVariables.ContainsUndefinedVariables(FirmwarePath, out variableName))
            {
                field = "FirmwarePath";
            }
            else if (useVariables.ContainsUndefinedVariables(SimulatorFirmwarePath, out variableName))
            {
                field = "SimulatorFirmwarePath";
            }
            else
            {
                // DeployModule is defined only while DeployFiles is checked, so references to it
                // in that list are accepted; it is removed afterwards so the caller's Variables
                // set does not keep it.
                useVariables.Set("DeployModule", "DeployModule");
                if (useVariables.ContainsUndefinedVariables(DeployFiles, out variableName))
                {
                    field = "DeployFiles";
                }
                // Temporary
                useVariables.TryRemove("DeployModule");
            }

            if (field != null)
            {
                errorCode = InstrumentCommunicationExitCodes.BadVariableInSettings;
                errorMessage = String.Format("DeploymentSetting.{0} contains the following undefined variables: {1}.", field, variableName);
                return false;
            }
            errorCode = InstrumentCommunicationExitCodes.None;
            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Shallow copy of all property values; assigning a property on the copy leaves the
        /// original unchanged.
        /// </summary>
        public DeploymentSettings Clone()
        {
            return (DeploymentSettings)MemberwiseClone();
        }

        /// <summary>
        /// One "Name=value" line per property, each ending in "\n". When environmentToUse is not
        /// null, the five path-like fields get an extra " -&gt;Expanded=" line from
        /// ExpandVariablesForFileName, and DeployFiles is expanded as one whole semicolon-separated
        /// string.
        /// </summary>
        internal string ToString(Variables environmentToUse)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            text.AppendFormat("AutoDeploy={0}\n", AutoDeploy);

            text.AppendFormat("BackupDirectory={0}\n", BackupDirectory);
            if (environmentToUse != null)
            {
                text.AppendFormat(" ->Expanded={0}\n", environmentToUse.ExpandVariablesForFileName(this.BackupDirectory));
            }

            text.AppendFormat("ConnectionFailureOnStartupErrors={0}\n", ConnectionFailureOnStartupErrors);
            text.AppendFormat("DeployFiles={0}\n", DeployFiles);
            if (environmentToUse != null)
            {
                text.AppendFormat(" ->Expanded={0}\n", environmentToUse.ExpandVariablesForFileName(this.DeployFiles));
            }
            text.AppendFormat("DeploymentLogFile={0}\n", DeploymentLogFile);
            if (environmentToUse != null)
            {
                text.AppendFormat(" ->Expanded={0}\n", environmentToUse.ExpandVariablesForFileName(this.DeploymentLogFile));
            }
            text.AppendFormat("DeploymentLogSize={0}\n", DeploymentLogSize);   
            text.AppendFormat("DeploymentPreparationCommands={0}\n", DeploymentPreparationCommands);           
            text.AppendFormat("FirmwarePath={0}\n", FirmwarePath);
            if (environmentToUse != null)
            {
                text.AppendFormat(" ->Expanded={0}\n", environmentToUse.ExpandVariablesForFileName(this.FirmwarePath));
            }
            text.AppendFormat("ProductName={0}\n", ProductName);

            text.AppendFormat("SimulatorFirmwarePath={0}\n", SimulatorFirmwarePath);
            if (environmentToUse != null)
            {
                text.AppendFormat(" ->Expanded={0}\n", environmentToUse.ExpandVariablesForFileName(this.SimulatorFirmwarePath));
            }
            text.AppendFormat("VersionPolicy={0}\n", VersionPolicy);

            return text.ToString(); 
        }

        /// <summary>
        /// Passing null prints raw values only, without expansion lines.
        /// </summary>
        public override string ToString()
        {
            return ToString(null);
        }
    }
}
