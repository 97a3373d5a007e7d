namespace Solrato.InstrumentCommunication
{
    using System;
    using System.IO;
    using System.Text;
    using System.Runtime.Serialization;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Schema;
    using Solrato.InstrumentCommunication.Communication;
    
    /// <summary>
    /// Communication, debug, deployment and simulator settings; the default settings are held by a static instance.
    /// </summary>
    [DataContract]
    public class Settings
    {
        #region constants
        public const ushort CID_InstrumentCommunication = 65000;
        public const ushort LIB_WinNTApi = 101;
        public const ushort LIB_WinSocket = 300;
        /// <summary>
        /// The maximum length of a packet in bytes.
        /// </summary>
        public const ushort MaxPacketLength = 2048;

        internal const byte MaxPendingPackets = 16;

        /// <summary>
        /// The number of bytes in the header of a packet.
        /// </summary>
        internal static readonly int PacketHeaderSize = Marshal.SizeOf(typeof(PacketHeader));

        internal const byte PacketPaddingByte = 0x49;
        
        /// <summary>
        /// Extension of the file name in which InstrumentCommunication settings are stored in XML format.
        /// When no settings file is found, a default instance is built in memory.
        /// </summary>
        internal const string DefaultSettingsFileNameExtension = ".Settings.xml";
        internal const string DefaultFirmwareType = "Kontron Atom 2010";
        internal const string DefaultSimulatorFirmwareType = "Windows";
        #endregion

        #region Data members
        static Settings _defaultSettings;      // only used/initialized when default settings are necessary
        #endregion

        #region Properties
        [DataMember(IsRequired = false)]
        public CommunicationSettings Communication { get; set; }

        /// <summary>
        /// Settings used by developers and testers, to write debugging information to one or more output destinations.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DebugSettings Debug { get; internal set; }

        /// <summary>
        /// Contains settings for deployment
        /// </summary>
        [DataMember(IsRequired = false)]
        public DeploymentSettings Deployment { get; set; }

        /// <summary>
        /// Configures the simulator that can be used instead of an instrument.
        /// </summary>
        [DataMember(IsRequired = false)]
        public SimulatorSettings Simulator { get; set; }

        /// <summary>
        /// The settings have to know the file name in which there are saved to be able to rewrite them.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Default file name, determined in the static constructor from the location of this assembly.
        /// </summary>
        public static string DefaultFileName { 
            get; 
            private set; 
        }
        
        /// <summary>
        /// The default settings, read from DefaultFileName when that file exists.
        /// </summary>
        public static Settings Default 
        {
            get
            {
                // Lazy initialisation without a lock; two threads may each build an instance, and
                // the last one to be assigned wins.
                if ( _defaultSettings == null )
                {
                    string defaultFileName = DefaultFileName;
                    // A corrupt file still throws from Deserialize, but the finally block first
                    // puts an empty default in place, so later reads of Default return that empty
                    // default.
                    try
                    {
                        if ( File.Exists(defaultFileName) )
                        {
                            _defaultSettings = Deserialize(defaultFileName);
                        }
                    }
                    finally
                    {
                        if ( _defaultSettings == null )
                        {
                            _defaultSettings = new Settings();
                            _defaultSettings.FileName = defaultFileName;
                        }
                    }
                    // The debug settings are applied only when the default is built lazily; an
                    // instance given through the setter is not applied.
                    _defaultSettings.Debug.Apply();     
                }
                return _defaultSettings; 
            }
            set 
            {
                _defaultSettings = value;
            }
        }
        #endregion
        #region Constructors

        static Settings()
        {
            // Example: an assembly at C:\App\InstrumentCommunication.dll gives
            // C:\App\InstrumentCommunication.Settings.xml.
            DefaultFileName =
                  Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                , Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location)
                ) + Settings.DefaultSettingsFileNameExtension;
        }

        public Settings()
        {
            Communication = new CommunicationSettings();
            Debug = new DebugSettings();
            Deployment = new DeploymentSettings();
            Simulator = new SimulatorSettings();
        }
        #endregion
    
        /// <summary>
        /// Reads the settings from fileName, makes them the default settings and applies the debug settings.
        /// </summary>
        public static void LoadSettings(string fileName)
        {
            Default = Deserialize(fileName);
            Default.Debug.Apply();
        }

        public void Serialize(string fileName)
        {
            // Written as UTF-16, replacing any existing file.
            using (StreamWriter stream = new StreamWriter(fileName, false, Encoding.Unicode))
            {
                Serialize(stream);
            }
        }

        public void Serialize(StreamWriter stream)
        {
            DataContractSerializer dcs = new DataContractSerializer(typeof(Settings));
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings() { Indent = true, IndentChars = "    ", NewLineChars = "\r\n" };
            using ( XmlWriter w = XmlWriter.Create(stream, xmlWriterSettings) )
            {
                dcs.WriteObject(w, this);
            }
        }

        public static Settings Deserialize(string fileName)
        {
            try
            {
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing.
                using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    Settings theSettings = Deserialize(fileStream);
                    theSettings.FileName = fileName;
                    return theSettings;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a missing file, is reported as a corrupted settings
                // file, with the original exception kept as the inner exception.
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InstrumentCommunicationSettingsFileCorrupted, fileName, ex);
            }
        } 

        public static Settings Deserialize(Stream stream)
        {
            DataContractSerializer dcs = new DataContractSerializer(typeof(Settings));
            // DTD processing is prohibited, so documents containing a DTD are rejected instead of
            // having it processed.
            using (XmlReader r = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit })
            {
                Settings theSettings = (Settings)dcs.ReadObject(r);
                // Sections missing from the XML are filled with defaults, so callers can use every
                // section without null checks.
                if ( theSettings.Communication == null )
                { 
                    theSettings.Communication = new CommunicationSettings();
                }
                if ( theSettings.Debug == null )
                {
                    theSettings.Debug = new DebugSettings();
                }
                if ( theSettings.Debug.Output == null )
                {
                    theSettings.Debug.Output = new DebugOutputSettings();
                }
                if ( theSettings.Deployment == null )
                {
                    theSettings.Deployment = new DeploymentSettings();
                }
                else
                {
                    // Only sections that were actually read are cleaned up; a newly created
                    // DeploymentSettings is used as it is.
                    theSettings.Deployment.CleanupAfterDeserialization();
                }
                if ( theSettings.Simulator == null )
                {
                    theSettings.Simulator = new SimulatorSettings();
                }
                return theSettings;
            }
        }

        public void SaveSettingsXSD(string fileName)
        {
            XsdDataContractExporter xsdDcExporter = new XsdDataContractExporter();
            xsdDcExporter.Export(typeof (Settings));

            using (var xtw = new XmlTextWriter(fileName, Encoding.Unicode))
            {
                xtw.Formatting = Formatting.Indented;

                // Only the schemas in this namespace are written; schemas in other namespaces that
                // the exporter produced are left out.
                foreach (XmlSchema schema in xsdDcExporter.Schemas.Schemas("http://schemas.datacontract.org/2004/07/Solrato.InstrumentCommunication"))
                {
                    schema.Write(xtw);   
                }
            }
        }
        
    }
}
