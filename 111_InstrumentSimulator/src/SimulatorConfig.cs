/*
 * Builds the configuration for a simulated instrument. SimulatorConfigBuilder takes an instrument
 * type directly, from a type string, or derived from large-hotel and buffer-selector options.
 * Build settles the final type, finds its firmware package file, and reads the package header for
 * a version and fingerprint text. It then returns a SimulatorConfig. SimulatorConfig takes its
 * shelf and automatic rack-change flags from application settings when it is constructed.
 */
using Solrato.InstrumentCommunication.Deployment;
using InstrumentSimulator.Model;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace InstrumentSimulator
{
    /// <summary>
    /// The type properties are fixed in the constructor. The firmware and buffer-selector
    /// properties are filled by Build's object initializer.
    /// </summary>
    class SimulatorConfig : ISimulatorConfig
    {
        public InstrumentTypeId InstrumentTypeId { get; }
        public string InstrumentType { get; }

        public string FirmwarePackageFileName { get; set; }
        public string FirmwareVersion { get; set; }
        public string InstallFingerPrint { get; set; }

        public int? BufferSelectorOptions { get; set; }
        public bool ReagAOnUpperShelf { get; set; }
        public bool ReagAOnLowerShelf { get; set; }
        public bool LockAndChangeRackAutomatically { get; set; }

        public SimulatorConfig(InstrumentTypeId typeId)
        {
            InstrumentTypeId = typeId;
            InstrumentType = typeId.ToInstrumentTypeString();
            var props = Properties.Settings.Default;
            // A shelf counts as holding ReagA only when its saved rack equals Series1Rack.ReagA.
            // Any other value gives false.
            ReagAOnUpperShelf = props.RackOnUpperShelf == Series1Rack.ReagA;
            ReagAOnLowerShelf = props.RackOnLowerShelf == Series1Rack.ReagA;
            LockAndChangeRackAutomatically = props.LockAndChangeRackAutomatically;
        }
    }


    

    public class SimulatorConfigBuilder
    {
        /// <summary>
        /// Keeps the enum's default value when neither WithInstrumentType nor WithTypeString is
        /// called. Build may replace it.
        /// </summary>
        private InstrumentTypeId _instrumentTypeId;
        /// <summary>
        /// Null means not specified. Together with _useBufferSelectorOptions, it decides whether
        /// Build derives the type from options.
        /// </summary>
        private bool? _useLargeHotel;
        private int? _useBufferSelectorOptions;

        /// <summary>
        /// Opens the package read-only and disposes it before returning. The fingerprint is the
        /// product name, the version and the comma-joined instrument types, each on its own line.
        /// </summary>
        private static (string firmWareVersion, string fingerPrint) GetFirmwarePackageVersionAndFingerPrint(string firmwarePackageName)
        {
            using (var firmwarePackage = FirmwarePackage.Open(firmwarePackageName, FileAccess.Read))
            {
                var sb = new StringBuilder();
                var firmwareVersion = firmwarePackage.Header.ProductVersion;
                sb.AppendLine(firmwarePackage.Header.ProductName);
                sb.AppendLine(firmwareVersion);
                sb.AppendLine(string.Join(", ", firmwarePackage.Header.InstrumentTypes));
                return (firmwareVersion, sb.ToString());
            }
        }
        private static InstrumentTypeId? GetInstrumentTypeFromConfig(bool? useLargeHotel, int? useBufferSelectorOption)
        {
            // The explicit type is used only when both options are unset. If either option is set,
            // the derived type replaces any type given through WithInstrumentType or
            // WithTypeString.
            if (useLargeHotel == null && useBufferSelectorOption == null)
            {
                return null;
            }
            var type = Instrument.SettingsToInstrumentTypeId(useLargeHotel, useBufferSelectorOption);
            // An Unknown result from the settings mapping is rejected with ArgumentException
            // naming the buffer-selector parameter.
            if (type == InstrumentTypeId.Unknown)
            {
                throw new ArgumentException("Instruments (Solrato 8K+) with large hotel always have a buffer selector", "useBufferSelectorOption");
            }
            return type;
        }

        public static bool IsInstrumentTypeSupported(InstrumentTypeId typeId)
        {
            // A type counts as supported when a firmware package file can be found for it.
            return typeId.GetFullFirmwarePackageFileName() != null;
        }

        /// <summary>
        ///  Create new config builder
        /// </summary>
        public SimulatorConfigBuilder()
        {
        }

        /// <summary>
        ///  Set and validate instrument type, prefer using one of the other WithXxx method instead
        /// </summary>
        public SimulatorConfigBuilder WithInstrumentType(InstrumentTypeId typeId)
        {
            _instrumentTypeId = typeId;
            return this;
        }
        public SimulatorConfigBuilder WithLarge8kHotel(bool? useLargeHotel)
        {
            _useLargeHotel = useLargeHotel;
            return this;
        }
        public SimulatorConfigBuilder With8kBufferSelectorOptions(int? useBufferSelectorOptions)
        {
            _useBufferSelectorOptions = useBufferSelectorOptions;
            return this;
        }
        public SimulatorConfigBuilder WithTypeString(string typeIdString)
        {
            // Stores the parsed type as is. An Unknown result is replaced later in Build.
            _instrumentTypeId = Instrument.StringToInstrumentTypeId(typeIdString);
            return this;
        }

        /// <summary>
        ///  Build a ISimulatorConfig
        /// </summary>
        /// <exception cref="FileNotFoundException">If no firmware package found matching the build configuration</exception>
        public ISimulatorConfig Build()
        {
            // A derived type takes precedence. For example,
            // WithInstrumentType(X).WithLarge8kHotel(true) builds the type mapped from the hotel
            // setting, not X.
            var typeId = GetInstrumentTypeFromConfig(_useLargeHotel, _useBufferSelectorOptions) ?? _instrumentTypeId;
            // An Unknown type falls back to Solrato8KModel2018 instead of failing.
            if (typeId == InstrumentTypeId.Unknown)
            {
                typeId = InstrumentTypeId.Solrato8KModel2018;
            }
            // Null means no package file exists for the type, so Build throws
            // FileNotFoundException carrying the expected file name part.
            var firmwarePackageFile = typeId.GetFullFirmwarePackageFileName();
            if (firmwarePackageFile == null)
            {
                throw new FileNotFoundException(FormattableString.Invariant($"Cannot find firmware package: {typeId.GetFirmwarePackageFileNamePart()}"),
                    typeId.GetFirmwarePackageFileNamePart());
            }
            

            // An explicit buffer-selector count wins. Otherwise the type's default is used, so the
            // config's nullable BufferSelectorOptions is always set here.
            int bufferSelectorOptions = _useBufferSelectorOptions ?? typeId.DefaultBufferSelectorOptions();

            (string firmWareVersion, string fingerPrint) = GetFirmwarePackageVersionAndFingerPrint(firmwarePackageFile);

            // The constructor runs first and reads the shelf settings. The initializer then fills
            // in the firmware and buffer-selector values.
            return new SimulatorConfig(typeId)
            {
                FirmwarePackageFileName = firmwarePackageFile,
                BufferSelectorOptions = bufferSelectorOptions,
                FirmwareVersion = firmWareVersion,
                InstallFingerPrint = fingerPrint
            };
        }
    }
}
