/*
 * Turns configuration text, given in priority order, into an InstrumentCommandConfiguration. The
 * base class is built from the text sources, and Read then queries it through FindString and
 * FindInteger for named parameters in named command sections. The private helpers wrap those
 * values as parameter ranges and inject overhead strings, and these are assembled into typed
 * sub-configurations. The ABA, one-needle ABA, dual, inject-and-elute and poly sub-configurations
 * are optional: any exception while building one leaves it null, while an exception in any other
 * group propagates out of Read. ReadNullConfiguration serves when no text is used and yields null
 * for every sub-configuration.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
    public class InstrumentCommandConfigurationReader : ConfigurationReaderBase
    {
        /// <summary>
        /// Wraps each text in a StringReader so the string entry point can reuse the TextReader
        /// constructor. ToList creates the readers once; with a lazy Select, the dispose loop would
        /// create and dispose new readers and leave the ones given to the constructor open.
        /// </summary>
        public static InstrumentCommandConfigurationReader FromText(IEnumerable<string> textsInPriorityOrder)
        {
            var readers = textsInPriorityOrder.Select(text => new StringReader(text)).ToList();
            // The readers are disposed as soon as the constructor returns or throws, so the base
            // constructor must read everything it needs from them before it returns; later lookups
            // cannot reach the text.
            try
            {
                return new InstrumentCommandConfigurationReader(readers);
            }
            finally
            {
                foreach (var reader in readers)
                {
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Passes the sources straight to the base class, which does all the reading; this class
        /// only adds lookups by section and parameter name.
        /// </summary>
        public InstrumentCommandConfigurationReader(IEnumerable<TextReader> sourcesInPriorityOrder)
            : base(sourcesInPriorityOrder)
        {
        }

        /// <summary>
        /// Passes 19 nulls before bottleMinVolume and 3 after it, which matches the constructor's
        /// 23 parameters. The only populated value is the same 100000 that Read uses, so every
        /// sub-configuration property of the result is null.
        /// </summary>
        public static IInstrumentCommandConfiguration ReadNullConfiguration()
        {
            return new InstrumentCommandConfiguration(null, null, null, null, null,
                                                      null, null, null, null, null,
                                                      null, null, null, null,
                                                      null, null, null, null, null,
                                                      100000, null, null, null);
        }

        public IInstrumentCommandConfiguration Read()
        {
            // Mix settings come from the TTMix section, with the wait time taken from TTMixWait.
            // The same mix read is repeated for both ligand configurations further down, and each
            // repeat creates its own separate object.
            var immobilizationCommandConfiguration = new ImmobilizationCommandConfiguration(
                ReadInjectConfiguration("SampleLowConsumption"), ReadInjectConfiguration("Ligand"),
                ReadMixInjectConfiguration("TTMix", "TTMixWait"),
                ReadParameterRange("SampleLowConsumption", "PRM3"), ReadParameterRange("SampleLowConsumption", "PRM4"),
                ReadParameterRange("SampleLowConsumption", "PRM5"), ReadParameterRange("Ligand", "PRM2"),
                ReadParameterRange("Ligand", "PRM3"));
            // Reads three inject sections, each with its own block of PRM ranges and its
            // 10HZDISSTIME range. All of these are ParameterRange values, so their order must
            // match the constructor's parameter order exactly.
            var sampleCommandConfiguration = new SampleCommandConfiguration(ReadInjectConfiguration("SampleHighPerformance"),
                ReadInjectConfiguration("SampleLowConsumption"), ReadInjectConfiguration("CleanScreenInjection"),
                ReadMixInjectConfiguration("TTMix", "TTMixWait"),
                ReadParameterRange("SampleHighPerformance", "PRM3"), ReadParameterRange("SampleHighPerformance", "PRM4"),
                ReadParameterRange("SampleHighPerformance", "PRM5"), ReadParameterRange("SampleHighPerformance", "10HZDISSTIME"),
                ReadParameterRange("SampleLowConsumption", "PRM3"), ReadParameterRange("SampleLowConsumption", "PRM4"),
                ReadParameterRange("SampleLowConsumption", "PRM5"), ReadParameterRange("SampleLowConsumption", "10HZDISSTIME"),
                ReadParameterRange("CleanScreenInjection", "PRM2"), ReadParameterRange("CleanScreenInjection", "PRM3"),
                ReadParameterRange("CleanScreenInjection", "PRM4"), ReadParameterRange("CleanScreenInjection", "10HZDISSTIME"));

            IAbaCommandConfiguration abaCommandConfiguration;
            // A bare catch means that any exception from a lookup, from range parsing or from the
            // constructor leaves ABA null instead of failing Read, so configuration text without
            // usable ABA settings still loads.
            try
            {
                abaCommandConfiguration = new AbaCommandConfiguration(ReadABAInjectConfiguration("ABAInjection"),
                    ReadParameterRange("ABAInjection", "PRM1"), ReadParameterRange("ABAInjection", "PRM5"),
                    ReadParameterRange("ABAInjection", "PRM6"), ReadParameterRange("ABAInjection", "PRM7"),
                    ReadParameterRange("ABAInjection", "TOTALVOLUME"));
            }
            catch
            {
                abaCommandConfiguration = null;
            }

            IAbaOneNeedleCommandConfiguration abaOneNeedleCommandConfiguration;
            try
            {
                // Reads the same ABAInjection section as the ABA configuration above, but takes
                // PRM3 instead of PRM1 and passes PRM6 before PRM5. The two commands therefore
                // share overheads but fill their constructor slots from different ranges.
                abaOneNeedleCommandConfiguration = new AbaOneNeedleCommandConfiguration(ReadABAInjectConfiguration("ABAInjection"),
                    ReadParameterRange("ABAInjection", "PRM3"), ReadParameterRange("ABAInjection", "PRM6"),
                    ReadParameterRange("ABAInjection", "PRM5"), ReadParameterRange("ABAInjection", "PRM7"),
                    ReadParameterRange("ABAInjection", "TOTALVOLUME"));
            }
            catch
            {
                abaOneNeedleCommandConfiguration = null;
            }

            IDualCommandConfiguration dualCommandConfiguration;
            try
            {
                // INJECTIONTIMEA and TOTALVOLUME fall back to FullIntegerRange and
                // InfiniteRealRange when they are missing or blank. For example, a DualInjection
                // section without TOTALVOLUME still builds, with InfiniteRealRange as its total
                // volume range, while a failure on the other PRM values makes dual null.
                dualCommandConfiguration = new DualCommandConfiguration(ReadDualInjectConfiguration("DualInjection"),
                    ReadParameterRangeOrDefault("DualInjection", "INJECTIONTIMEA", ParameterRange.FullIntegerRange),
                    ReadParameterRange("DualInjection", "PRM3"), ReadParameterRange("DualInjection", "PRM6"),
                    ReadParameterRangeOrDefault("DualInjection", "TOTALVOLUME",
                        ParameterRange.InfiniteRealRange),
                    ReadParameterRange("DualInjection", "PRM7"),
                    ReadParameterRange("DualInjection", "PRM8"), ReadParameterRange("DualInjection", "10HZDISSTIME"));
            }
            catch
            {
                dualCommandConfiguration = null;
            }

            // Capture, enhancement, both regeneration configurations and everything else up to
            // poly are built outside any try, so an exception in any of them aborts Read.
            var captureCommandConfiguration = new CaptureCommandConfiguration(ReadInjectConfiguration("Capture"),
                ReadParameterRange("Capture", "PRM3"), ReadParameterRange("Capture", "PRM4"));
            var enhancementCommandConfiguration = new EnhancementCommandConfiguration(ReadInjectConfiguration("Enhancement"),
                ReadParameterRange("Enhancement", "PRM3"), ReadParameterRange("Enhancement", "PRM4"));

            IInjectAndEluteCommandConfiguration injectAndElute;
            try
            {
                // Uses the ForInjectAndElute factory for the overheads; as with the other optional
                // groups, any failure leaves inject-and-elute null.
                injectAndElute = new InjectAndEluteCommandConfiguration(
                    ReadInjectAndEluteInjectionConfiguration("InjectAndElute"),
                    ReadParameterRange("InjectAndElute", "PRM2"), ReadParameterRange("InjectAndElute", "PRM3"),
                    ReadParameterRange("InjectAndElute", "PRM5"),
                    ReadParameterRange("InjectAndElute", "PRM7"), ReadParameterRange("InjectAndElute", "PRM10"));
            }
            catch
            {
                injectAndElute = null;
            }

            var regenerationCommandConfiguration = new RegenerationCommandConfiguration(ReadInjectConfiguration("Regeneration"),
                ReadParameterRange("Regeneration", "PRM3"), ReadParameterRange("Regeneration", "PRM4"));
            // Uses the same type and the same parameter names as normal regeneration and differs
            // only in the section it reads from.
            var regenH = new RegenerationCommandConfiguration(ReadInjectConfiguration("RegenerationHighViscosity"),
                ReadParameterRange("RegenerationHighViscosity", "PRM3"), ReadParameterRange("RegenerationHighViscosity", "PRM4"));
            // Overheads come from three inject sections, but every range is read from
            // FirstSeqKInject. The last range is a fixed literal and is never read from the text.
            var singleCycleKineticsCommandConfiguration = new SingleCycleKineticsCommandConfiguration(
                ReadInjectConfiguration("FirstSeqKInject"), ReadInjectConfiguration("SeqKInject"),
                ReadInjectConfiguration("LastSeqKInject"),
                ReadParameterRange("FirstSeqKInject", "PRM3"), ReadParameterRange("FirstSeqKInject", "PRM4"),
                ReadParameterRange("FirstSeqKInject", "PRM5"), ReadParameterRange("FirstSeqKInject", "10HZDISSTIME"),
                new ParameterRange("INT 1 1000000000"));
            var solventCorrectionClassicCommandConfiguration = new SolventCorrectionClassicCommandConfiguration(ReadInjectConfiguration("SCclassic"),
                ReadInjectConfiguration("SCclassicEnd"));

            // Wash is stored as the bare inject overhead configuration with no wrapper type, which
            // matches its IInjectConfiguration slot in the result.
            var washCommandConfiguration = ReadInjectConfiguration("WashPos");
            var waitCommandConfiguration = new WaitCommandConfiguration(ReadParameterRange("WAIT", "PRM1"));
            var tempsConfiguration = new TempsConfiguration(ReadParameterRange("Temp", "PRM1"),
                                                            ReadParameterRange("TempTray", "PRM1"));
            var flowCommandConfiguration = new FlowCommandConfiguration(ReadParameterRange("FLOW", "METHODBUILDERLIMIT1"));
            // Volumes are passed on as strings with "0" as the fallback, and the dead volume and
            // rounding factor as integers with 0 as the fallback, so a missing SPosition section
            // still produces a configuration.
            var sPositionConfiguration = new SPositionConfiguration(FindString("SPosition", "VOLUME", "0"),
                                                                    FindString("SPosition", "VOLUMEIFMIX", "0"),
                                                                    FindInteger("SPosition", "DEADVOLUME", 0),
                                                                    FindInteger("SPosition", "ROUNDINGFACTOR", 0));
            var changeAllConfiguration = new ChangeAllConfiguration(FindInteger("ChangeAll Formulas", "Time", 0));

            // AIMFORVOLUME is read through the FindInteger overload that takes no fallback value,
            // unlike the SPosition reads above.
            var immobilizationLigandAimForCommandConfiguration = new ImmobilizationLigandAimForCommandConfiguration(
                    ReadMixInjectConfiguration("TTMix", "TTMixWait"),
                    ReadInjectConfiguration("InjPulsePrep"),
                    ReadInjectConfiguration("InjPulse"),
                    FindInteger("InjPulsePrep", "AIMFORVOLUME"),
                    ReadParameterRange("InjPulse", "AIMFORTARGETRANGE"));

            var immobilizationLigandTestInjectCommandConfiguration = new ImmobilizationLigandTestInjectCommandConfiguration(
                ReadMixInjectConfiguration("TTMix", "TTMixWait"), ReadInjectConfiguration("Ligand"));

            IPolyCommandConfiguration polyCommandConfiguration;
            try
            {
                // Builds one part each from the ABC, ABCD and ABCDE sections. Each larger variant
                // adds one odd-numbered PRM range to the array, giving 3, 4 and then 5 ranges, and
                // moves its two extra ranges up by two PRM numbers. PolyCommandConfiguration keys
                // the parts by NumberOfInjections, so duplicate counts throw, and the catch then
                // leaves poly null like any other read failure.
                polyCommandConfiguration = new PolyCommandConfiguration(new[]
                {
                    new PolyPartConfiguration(ReadAbcInjectConfiguration("AbcInjection"),
                        ReadParameterRange("ABCInjection", "PRM8"), ReadParameterRange("ABCInjection", "PRM9"),
                        ReadParameterRange("ABCInjection", "10HZDISSTIME"),
                        new[] { ReadParameterRange("ABCInjection", "PRM3"), ReadParameterRange("ABCInjection", "PRM5"),
                        ReadParameterRange("ABCInjection", "PRM7") }),
                    new PolyPartConfiguration(ReadAbcdInjectConfiguration("AbcdInjection"),
                        ReadParameterRange("ABCDInjection", "PRM10"), ReadParameterRange("ABCDInjection", "PRM11"),
                        ReadParameterRange("ABCDInjection", "10HZDISSTIME"),
                        new[] { ReadParameterRange("ABCDInjection", "PRM3"), ReadParameterRange("ABCDInjection", "PRM5"),
                        ReadParameterRange("ABCDInjection", "PRM7"), ReadParameterRange("ABCDInjection", "PRM9") }),
                    new PolyPartConfiguration(ReadAbcdeInjectConfiguration("AbcdeInjection"), 
                        ReadParameterRange("ABCDEInjection", "PRM12"), ReadParameterRange("ABCDEInjection", "PRM13"),
                        ReadParameterRange("ABCDEInjection", "10HZDISSTIME"),
                        new[] { ReadParameterRange("ABCDEInjection", "PRM3"), ReadParameterRange("ABCDEInjection", "PRM5"),
                        ReadParameterRange("ABCDEInjection", "PRM7"), ReadParameterRange("ABCDEInjection", "PRM9"),
                        ReadParameterRange("ABCDEInjection", "PRM11") })
                });
            }
            catch
            {
                polyCommandConfiguration = null;
            }
            
            // CarryOver is read inline here, outside any try, and bottleMinVolume is the fixed
            // 100000. The arguments follow the constructor's parameter order, not its property
            // order.
            return new InstrumentCommandConfiguration(immobilizationCommandConfiguration, sampleCommandConfiguration,
                                                      abaCommandConfiguration, abaOneNeedleCommandConfiguration, dualCommandConfiguration,
                                                      captureCommandConfiguration, enhancementCommandConfiguration, injectAndElute,
                                                      regenerationCommandConfiguration, regenH,
                                                      ReadInjectConfiguration("CarryOver"),
                                                      singleCycleKineticsCommandConfiguration, solventCorrectionClassicCommandConfiguration,
                                                      washCommandConfiguration, waitCommandConfiguration,
                                                      tempsConfiguration, flowCommandConfiguration, sPositionConfiguration,
                                                      changeAllConfiguration, 100000,
                                                      immobilizationLigandAimForCommandConfiguration,
                                                      immobilizationLigandTestInjectCommandConfiguration,
                                                      polyCommandConfiguration);
        }

        /// <summary>
        /// Asks FindString for "" as the fallback, so a missing value and a blank or
        /// whitespace-only value both return range unchanged. Any other text goes to
        /// ParameterRange, so malformed text is not replaced by the default.
        /// </summary>
        private ParameterRange ReadParameterRangeOrDefault(string command, string parameter, ParameterRange range)
        {
            string rangeString = FindString(command, parameter, "");
            if (string.IsNullOrWhiteSpace(rangeString))
                return range;

            return new ParameterRange(rangeString);
        }

        /// <summary>
        /// Has no fallback: a missing parameter reaches ParameterRange as an empty string. Any
        /// exception raised there reaches Read's caller or, inside an optional group, makes that
        /// group null.
        /// </summary>
        private ParameterRange ReadParameterRange(string command, string parameter)
        {
            return new ParameterRange(FindString(command, parameter, ""));
        }

        /// <summary>
        /// Reads pre-dip and injection overheads as text, each with "0" as the fallback when
        /// absent; most commands use this two-value shape.
        /// </summary>
        private InjectConfiguration ReadInjectConfiguration(string injectType)
        {
            return new InjectConfiguration(FindString(injectType, "OVERHEADPREDIP", "0"),
                                           FindString(injectType, "OVERHEADINJECTION", "0"));
        }

        /// <summary>
        /// The five OVERHEADMIX keys, volume (PRM6) and ratio (PRM7) all come from the mix section,
        /// while the wait time is PRM1 of the separate wait section. For example, Read passes TTMix
        /// and TTMixWait.
        /// </summary>
        private MixCommandConfiguration ReadMixInjectConfiguration(string injectType, string injectWaitType)
        {
            return new MixCommandConfiguration(new InjectConfiguration(FindString(injectType, "OVERHEADMIXSAMPLEPREDIP", "0"),
                                                                       FindString(injectType, "OVERHEADMIXSAMPLE", "0"),
                                                                       FindString(injectType, "OVERHEADMIXWITHPREDIP", "0"),
                                                                       FindString(injectType, "OVERHEADMIXWITH", "0"),
                                                                       FindString(injectType, "OVERHEADMIXPOS", "0")),
                                               ReadParameterRange(injectType, "PRM6"), ReadParameterRange(injectType, "PRM7"),
                                               ReadParameterRange(injectWaitType, "PRM1"));
        }

        /// <summary>
        /// Reads three overheads, pre-dip, flanking and injection, each with "0" as the fallback.
        /// </summary>
        private InjectConfiguration ReadABAInjectConfiguration(string injectType)
        {
            return new InjectConfiguration(FindString(injectType, "OVERHEADPREDIP", "0"),
                                           FindString(injectType, "OVERHEADFLANKING", "0"),
                                           FindString(injectType, "OVERHEADINJECTION", "0"));
        }

        /// <summary>
        /// Reads a pre-dip and injection pair for A and for B; the fifth argument is a fixed empty
        /// string and is not read from the text.
        /// </summary>
        private InjectConfiguration ReadDualInjectConfiguration(string injectType)
        {
            return new InjectConfiguration(FindString(injectType, "OVERHEADPREDIPA", "0"),
                                           FindString(injectType, "OVERHEADINJECTIONA", "0"),
                                           FindString(injectType, "OVERHEADPREDIPB", "0"),
                                           FindString(injectType, "OVERHEADINJECTIONB", "0"),
                                           "");
        }

        /// <summary>
        /// Builds through the ForInjectAndElute factory from five overheads, each with "0" as the
        /// fallback.
        /// </summary>
        private InjectConfiguration ReadInjectAndEluteInjectionConfiguration(string injectionType)
        {
            return InjectConfiguration.ForInjectAndElute(FindString(injectionType, "OVERHEADINJECTION", "0"),
                                                         FindString(injectionType, "OVERHEADELUTION", "0"),
                                                         FindString(injectionType, "OVERHEADDEPOSITION", "0"),
                                                         FindString(injectionType, "OVERHEADWASH", "0"),
                                                         FindString(injectionType, "OVERHEADTARGET", "0"));
        }

        /// <summary>
        /// Uses the same seven-argument layout as the ABCD and ABCDE readers: pre-dip A, injections
        /// A through E, then unusable flow paths. Injection slots this variant lacks, here D and E,
        /// are filled with "", and unusable flow paths falls back to "" rather than "0".
        /// </summary>
        private InjectConfiguration ReadAbcInjectConfiguration(string injectType)
        {
            return new InjectConfiguration(FindString(injectType, "OVERHEADPREDIPA", "0"),
                                           FindString(injectType, "OVERHEADINJECTIONA", "0"),
                                           FindString(injectType, "OVERHEADINJECTIONB", "0"),
                                           FindString(injectType, "OVERHEADINJECTIONC", "0"),
                                           "", "",
                                           FindString(injectType, "UNUSABLEFLOWPATHS", ""));
        }

        /// <summary>
        /// Differs from the ABC reader only in reading injection D, so just the E slot stays empty.
        /// </summary>
        private InjectConfiguration ReadAbcdInjectConfiguration(string injectType)
        {
            return new InjectConfiguration(FindString(injectType, "OVERHEADPREDIPA", "0"),
                                           FindString(injectType, "OVERHEADINJECTIONA", "0"),
                                           FindString(injectType, "OVERHEADINJECTIONB", "0"),
                                           FindString(injectType, "OVERHEADINJECTIONC", "0"),
                                           FindString(injectType, "OVERHEADINJECTIOND", "0"),
                                           "",
                                           FindString(injectType, "UNUSABLEFLOWPATHS", ""));
        }

        /// <summary>
        /// Reads all six overhead slots, so none is left as an empty string.
        /// </summary>
        private InjectConfiguration ReadAbcdeInjectConfiguration(string injectType)
        {
            return new InjectConfiguration(FindString(injectType, "OVERHEADPREDIPA", "0"),
                FindString(injectType, "OVERHEADINJECTIONA", "0"),
                FindString(injectType, "OVERHEADINJECTIONB", "0"),
                FindString(injectType, "OVERHEADINJECTIONC", "0"),
                FindString(injectType, "OVERHEADINJECTIOND", "0"),
                FindString(injectType, "OVERHEADINJECTIONE", "0"),
                FindString(injectType, "UNUSABLEFLOWPATHS", ""));
        }
    }
}
