using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.FlowSystem;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal partial class IfcHandler
    {
        /// <summary>
        /// Timeout in milliseconds (35 s) for every IFC command in this class.
        /// </summary>
        private const int CommandTimeOut = 35000;

        private static class Commands
        {
            internal const string InitializeIfc = @"sequence -q IFCInit.seq";
            /// <summary>
            /// Reads the manufacture code currently stored on the instrument, so it can be compared
            /// with the one fetched at connect.
            /// </summary>
            internal const string VerifyIfcManufactureCode = @"echo %c{[Ifc]IfcManufactureCode}";
            internal const string UpdateIfcManufactureCode = @"config [Ifc]IfcManufactureCode={0}";
        }

        #region Logging

        private ILogger Logger { get; set; }

        #endregion

        #region Properties

        private InstrumentAddress Address { get; set; }
        
        #endregion

        #region Model
        // IFC configurations only handles things for one instrument, so it needs its own model handling. This part of the class
        // handles the instrument IFC model.

        internal string CurrentIfcManufactureCode => Ifc?.ManufactureCode;

        /// <summary>
        /// Gets a representation of the IFC
        /// </summary>
        internal Ifc Ifc { get; private set; }
        #endregion

        #region Connect and disconnect

        /// <summary>
        /// Will be called after all IModuleHandlers has been constructed. Even if this fails a module handler might have been created
        /// but not connected.
        /// All IModuleHandlers should be dependent on this or ignore it.
        /// </summary>
        /// <param name="handlerManager">A reference to other ModuleHandlers in case this handler have dependencies on another ModuleHandler. Can be null.</param>
        /// <param name="connectionInitializationErrors"></param>
        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {
        }

        /// <summary>
        /// Connect this instrument, with this module handler. This method do not fetch or save information to database.
        /// </summary>
        void IInstrumentModuleHandler.Connect(InstrumentAddress address, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {        
            Address = address;
            var fetchIfcVerificationError = this.FetchInstrumentIfcInformation();
            if (fetchIfcVerificationError != null)
            {
                connectionInitializationErrors.Add(fetchIfcVerificationError);
            }
            IsOnline = true;
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {
        }
        
        /// <summary>
        /// Disconnect this instrument and this module handler. Data will not be saved.
        /// </summary>
        void IInstrumentModuleHandler.Disconnect()
        {            
            Address = null;
            IsOnline = false;
            // An empty Ifc replaces the old one so CurrentIfcManufactureCode no longer returns the
            // previous cartridge's code.
            this.Ifc = new Ifc(new IfcData());
        }

        /// <summary>
        /// Abort pending/running operation, if possible.
        /// </summary>
        /// <returns>True if aborted, false otherwise or nothing to abort.</returns>
        bool IInstrumentModuleHandler.Abort()
        {
            return true;
        }

        public bool IsOnline { get; private set; }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        #endregion

        public ISettableValue<string> IfcTypeSetter { get; } 

        /// <summary>
        /// Fetch the ifc data ifc manufacture code and spot names (not the flow cell data!) from instrument.
        /// </summary>
        /// <returns>The exit code of the operation.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"
            , Justification = "This is an instrument operation. No matter the error, we just want an exit code.")]
        internal ExitCode FetchInstrumentIfcInformation(IInstrumentRun runner)
        {
            try
            {
                ExitCode exitCode;
                string platformConsoleOutput;

                // When the command fails, Ifc keeps its previous value and the exit code from the
                // failed run is returned.
                if (runner.TryRunCommand(Commands.InitializeIfc, CommandTimeOut, out exitCode, out platformConsoleOutput))
                {
                    var ifcReader = new IfcDataReader();
                    MethodRunException instrumentException;
                    var ifcData = ifcReader.ReadInstrumentData(platformConsoleOutput, out instrumentException);

                    // Ifc is replaced even when the reader reports an error, so partial data can
                    // be in use.
                    Ifc = new Ifc(ifcData);

                    if (instrumentException != null)
                    {
                        Logger.Error(instrumentException);
                        return instrumentException.ExitCode;
                    }
                }
                return exitCode;
            }
            catch (MethodInstrumentErrorException ex)
            {
                return ex.ExitCode;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return RunTimeError.CreateExitCode(InstrumentManagerExitCode.ExceptionInitializingIfcHandler);
            }
        }

        /// <summary>
        /// Verifies that the IFC Manufacture code hasn't changed.
        /// This can happen if the IFC is replaced during the instrument connect process.
        /// </summary>
        /// <exception cref="InstrumentErrorException">
        /// Raised when IFC hardware is changed since beginning of the current instrument connect process.
        /// </exception>
        public void VerifyIfcManufactureCodeIsUnchanged()
        {
            using (var instrumentRun = new InstrumentRun(Address))
            {
                VerifyIfcManufactureCodeIsUnchanged(instrumentRun, CurrentIfcManufactureCode);
            }
        }

        /// <summary>
        /// Verifies that the IFC Manufacture code hasn't changed.
        /// This can happen if the IFC is replaced during the instrument connect process.
        /// </summary>
        /// <exception cref="InstrumentErrorException">
        /// Raised when IFC hardware is changed since beginning of the current instrument connect process.
        /// </exception>
        public void VerifyIfcManufactureCodeIsUnchanged(IInstrumentRun instrumentRun, string currentIfcManufactureCode)
        {
            if (!IsIfcManufactureCodeUnchanged(instrumentRun, currentIfcManufactureCode))
            {
                throw new InstrumentErrorException(RunTimeError.CreateExitCode(InstrumentManagerExitCode.IfcManufactureCodeNotValid));
            }
        }

        private bool IsIfcManufactureCodeUnchanged(IInstrumentRun instrumentRun, string currentIfcManufactureCode)
        {
            ExitCode exitCode;
            string newManufactureCode;

            if (instrumentRun.TryRunCommand(Commands.VerifyIfcManufactureCode, CommandTimeOut, out exitCode, out newManufactureCode))
            {
                // Compared without case; a failed command is reported and also counts as changed.
                return newManufactureCode.Equals(currentIfcManufactureCode, StringComparison.OrdinalIgnoreCase);
            }

            RunTimeError.ReportError("VerifyIfcManufactureCode", exitCode);

            return false;
        }


        /// <summary>
        /// Fetch IFC information from instrument.
        /// </summary>
        internal InitializationError FetchInstrumentIfcInformation()
        {
            using (var runner = new InstrumentRun(Address))
            {
                var exitCode = FetchInstrumentIfcInformation(runner);
                // Aborted fetches are not turned into connection errors.
                if (exitCode.IsError && !exitCode.IsAborted)
                {
                    Logger.Error("Error during FetchInstrumentIfcInformation command: " + exitCode);
                    var instrumentType = runner.ConnectionData.InstrumentType;
                    return InitializationErrorFactory.CreateFromExitCodeForInstrument(exitCode, instrumentType);
                }
                return null;
            }
        }

        public DAL.Entity.Models.Ifc CreateIfc()
        {
            var ifc = new DAL.Entity.Models.Ifc
            {
                IfcId = DAL.Entity.Models.SequentialGuidGenerator.NewSequentialGuid(),
                IfcType = Ifc.IfcType,
                ManufactureCode = Ifc.ManufactureCode
            };
            // Spot numbers start at 1 and follow the order of Ifc.Spots; a short limits them to
            // 32767 spots.
            short spotNumber = 0;
            foreach (var spot in Ifc.Spots)
            {
                spotNumber++;
                var spotForIfc = new DAL.Entity.Models.Spot
                {
                    SpotId = DAL.Entity.Models.SequentialGuidGenerator.NewSequentialGuid(),
                    Name = spot.Name,
                    SpotNumber = spotNumber,
                    FlowCell = (short)spot.FlowCell,
                    FlowChannel = (short)spot.Channel
                };
                ifc.Spots.Add(spotForIfc);
            }
            return ifc;
        }

        /// <param name="instrument">Need to save</param>
        /// <param name="connectionInitializationErrors">Use when initializing instrument connection.</param>
        /// <param name="createdIfc">Yes if we created a new IFC, no if we used an existing one.</param>
        /// <param name="saveNeeded">Is always set to true if changed. Is not being cleared when false.</param>
        public InstrumentManagerExitCode VerifyAndIfNecessaryAddCurrentInstrumentIfc(Solrato.Platform20.DAL.Data.Service.IInstrumentService instrumentService, DAL.Entity.Models.Instrument instrument, out bool createdIfc, ref bool saveNeeded, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors = null)
        {
            createdIfc = false;

            // Without a manufacture code there is no database key, so nothing is looked up or
            // added.
            if (string.IsNullOrEmpty(CurrentIfcManufactureCode))
            {
                if (connectionInitializationErrors != null)
                {
                    connectionInitializationErrors.Add(InitializationErrorFactory.CreateFromInstrumentManagerExitCode(InstrumentManagerExitCode.NoIfcManufactureCode));
                }
                return InstrumentManagerExitCode.NoIfcManufactureCode;
            }

            var ifc = instrumentService.GetIfcAndSpotsByManufactureCode(CurrentIfcManufactureCode);

            if (ifc == null)
            {
                // add the IFC to the database
                ifc = this.CreateIfc();
                instrumentService.Add(ifc);
              
                instrument.Ifc = ifc;
                saveNeeded = true;
                createdIfc = true;
                if (connectionInitializationErrors != null)
                {
                    connectionInitializationErrors.Add(new InitializationError(String.Format(System.Globalization.CultureInfo.CurrentCulture, Solrato.Platform20.Control.InstrumentManagement.Properties.Resources.IFCIdDoesNotExistInDatabase, CurrentIfcManufactureCode), InitializationErrorSeverity.Warning));
                }
            }
            else
            {
                // An existing record of another IFC type with the same code is refused rather than
                // reused.
                if (ifc.IfcType != this.Ifc.IfcType)
                {
                    connectionInitializationErrors?.Add(InitializationErrorFactory.CreateFromInstrumentManagerExitCode(InstrumentManagerExitCode.IfcManufactureCodeUsedInDatabaseWithDifferentIfcType));
                    return InstrumentManagerExitCode.IfcManufactureCodeUsedInDatabaseWithDifferentIfcType;
                }
                // When the code already belongs to another instrument, a suffixed code is used for
                // the database and written back to the instrument so both agree.
                string validUniqueIfcCode = GetValidatedUniqueIfcManufactureCode(instrumentService, instrument.InstrumentId, ifc.ManufactureCode);
                if (validUniqueIfcCode != ifc.ManufactureCode)
                {
                    ifc = instrumentService.GetIfcAndSpotsByManufactureCode(validUniqueIfcCode);
                    // The suffixed code may already exist from an earlier connect of this
                    // instrument; only otherwise a new record is created.
                    if (ifc == null)
                    {
                        // CreateIfc takes the code from this.Ifc, which still holds the unsuffixed
                        // code here, so the record gets the suffixed code before it is added.
                        ifc = this.CreateIfc();
                        ifc.ManufactureCode = validUniqueIfcCode;
                        instrumentService.Add(ifc);
                        saveNeeded = true;
                    }

                    this.UpdateIfcManufactureCodeInInstrument(validUniqueIfcCode);
                }

                if (instrument.Ifc != ifc)
                {
                    instrument.Ifc = ifc;
                    saveNeeded = true;
                }

            }

            // Spots loaded or created without the back reference get it set here, and a save is
            // requested.
            if (ifc != null)
            {
                foreach (var spot in ifc.Spots)
                {
                    if (spot.Ifc != ifc)
                    {
                        spot.Ifc = ifc;
                        saveNeeded = true;
                    }
                }
            }

            return InstrumentManagerExitCode.None;
        }

        private void UpdateIfcManufactureCodeInInstrument(string manufactureCode)
        {
            using (var runner = new InstrumentRun(Address))
            {
                UpdateIfcManufactureCodeInInstrument(runner, manufactureCode);
            }
        }

        private static void UpdateIfcManufactureCodeInInstrument(InstrumentRun runner, string manufactureCode)
        {
            ExitCode exitCode;
            if (!runner.TryRunCommand(string.Format(System.Globalization.CultureInfo.InvariantCulture, Commands.UpdateIfcManufactureCode, manufactureCode), CommandTimeOut, out exitCode))
            {
                RunTimeError.ReportError("Update IFC", exitCode);
            }
        }


        /// <summary>
        /// Returns manufactureCode unchanged when no other instrument uses it. Otherwise the code
        /// is cut to 20 characters and the instrument id added; if that is taken too, ":1", ":2"
        /// and so on follow. Example: "ABC" on instrument 7 gives "ABC-7", then "ABC-7:1".
        /// </summary>
        internal static string GetValidatedUniqueIfcManufactureCode(Solrato.Platform20.DAL.Data.Service.IInstrumentService instrumentService, int instrumentId, string manufactureCode)
        {
            string baseIfcManufactureCode = null;
            var increment = 1;
            while (instrumentService.IsIfcUsedInOtherInstrument(instrumentId, manufactureCode))
            {
                // Runs only on the first clash; later rounds reuse the base so suffixes don't pile
                // up.
                if (string.IsNullOrWhiteSpace(baseIfcManufactureCode))
                {
                    if (manufactureCode.Length > 20)
                    {
                        manufactureCode = manufactureCode.Substring(0, 20);
                    }
                    baseIfcManufactureCode = FormattableString.Invariant($"{manufactureCode}-{instrumentId}");
                    manufactureCode = baseIfcManufactureCode;
                }
                else
                {
                    manufactureCode = FormattableString.Invariant($"{baseIfcManufactureCode}:{increment}");
                    increment++;
                }
            }
            return manufactureCode;
        }
    }
}
