/*
 * Parses an MDL method text into its named APROG and SPROG programs, position metadata, tray
 * setup, callback and append blocks and its MAIN block, recording problems as MdlErrorMessage
 * entries in ErrorList rather than throwing them. Load reads the text through one MethodParser and
 * one PrerunContext in two passes. The first pass walks the top-level statements, loading each
 * DEFINE block in place and only noting where MAIN starts. The second pass rewinds the parser to
 * that line and loads Main, so every DEFINE block in the file has been read before Main, wherever
 * MAIN stands. Runtime and buffer estimates are computed only when the load recorded no errors.
 * Run executes the loaded Main, and Dispose releases the rack manager and drops Main, after which
 * Run throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Solrato.Platform20.Control.MethodRun.DynamicCommands;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.Metadata;
using Solrato.Platform20.Control.MethodRun.RackHandling;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;
using Solrato.Platform20.Control.MethodRun.Utils;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.MethodRun
{
    public class MdlMethod : IDisposable
    {
        private InjectionTracker _injectionTracker; //tracks injection types used within the method
        /// <summary>
        /// Load passes this list to the MethodParser it creates, so errors the parser finds while
        /// reading lines land here too. The estimation step in Load runs only while this list is
        /// still empty.
        /// </summary>
        private List<MdlErrorMessage> _errorList = new List<MdlErrorMessage>();

        private bool _disposed;

        public string FileName { get; private set; }

        public List<MdlErrorMessage> ErrorList
        {
            get { return _errorList; }
        }

        public int NumberOfCycles { get; private set; }

        public bool ContainsPrivateTrayDefinition { get; private set; }

        public EstimatesWithMetadata RuntimeAndBufferEstimates { get; private set; }

        public MethodRunManager RunManager { get; }

        public ILogger RuntimeAndBufferLogger { get; set; }

        /// <summary>
        /// Keys compare case-insensitively, so names that differ only in case count as duplicates
        /// in LoadDefineBlock. A program whose name is missing is stored under the empty key.
        /// </summary>
        internal Dictionary<string, AProg> AProgList = new Dictionary<string, AProg>(StringComparer.OrdinalIgnoreCase);
        internal Dictionary<string, SProg> SProgList = new Dictionary<string, SProg>(StringComparer.OrdinalIgnoreCase);
        internal RackPositionsData Positions = new RackPositionsData(); // from DEFINE POSITIONS const

        internal ReplayBlockManager ReplayBlockManager { get; } = new ReplayBlockManager();
        internal AppendMainMdlManager AppendMainMdlManager { get; } = new AppendMainMdlManager();

        internal Main Main { get; set; }
        
        public RackManager RackManager { get;  internal set; }

        /// <summary>
        /// Works on the object returned by runManager.RackManager.Clone() rather than on the run
        /// manager's own rack manager. A DEFINE TRAYS block may replace it later, and Dispose
        /// disposes whichever instance is current at that time.
        /// </summary>
        public MdlMethod(MethodRunManager runManager)
        {
            this.RunManager = runManager;
            this.RackManager = runManager.RackManager.Clone();

            this.NumberOfCycles = 0;
            this.ContainsPrivateTrayDefinition = false;

            this.RuntimeAndBufferEstimates = new EstimatesWithMetadata();

            this.Main = new Main(this);
        }

        /// <summary>
        /// True as soon as one APROG definition has been stored, including one stored under an
        /// empty name; SPROG definitions do not count.
        /// </summary>
        public bool IsResultDataGenerated()
        {
            return AProgList.Count > 0;
        }

        public bool IsAnyTrayPositionsUsed()
        {
            // A null rack manager, as after Dispose, gives false. Null tray slots are skipped
            // before each remaining tray is asked for booked vials.
            if (this.RackManager != null)
            {
                return (this.RackManager.Trays.Where(t => t != null)).Any(t => t.ContainsAnyBookedVials());
            }

            return false;
        }

        public char? BufferPosition { get; set; } // Standby buffer position, null means not changed in method.

        /// <summary>
        /// Maps each tray index used by Main to that tray's hotel position, falling back to the
        /// 1-based index when no hotel position is set: index 2 with TrayPositionInHotel 0 yields
        /// 3. The body runs lazily, so it reads Main and RackManager only when enumerated.
        /// </summary>
        public IEnumerable<int> UsedTrayPositionList
        {
            get
            {
                foreach (int trayIndex in this.Main.UsedTrayIndexList)
                {
                    int trayPosition = this.RackManager.Trays[trayIndex].TrayPositionInHotel;
                    if (trayPosition == 0)
                    {
                        trayPosition = trayIndex + 1;
                    }
                    yield return trayPosition;
                }
            }
        }

        /// <summary>
        /// Applies the same position mapping as UsedTrayPositionList and pairs each position with
        /// GetRackName(1, ...) and GetRackName(2, ...) of the used tray.
        /// </summary>
        public IEnumerable<ILoadTray> TrayUsageList
        {
            get
            {
                foreach (int trayIndex in this.Main.UsedTrayIndexList)
                {
                    MethodRackTray tray = this.RackManager.Trays[trayIndex];
                    int trayPosition = tray.TrayPositionInHotel;
                    if (trayPosition == 0)
                    {
                        trayPosition = trayIndex + 1;
                    }
                    var loadTray = new LoadTray(trayPosition, tray.GetRackName(1, "", true), tray.GetRackName(2, "", true));
                    yield return loadTray;
                }
            }
        }
        
        internal void AddErrorMessage(StringParser parser, string errorMessage)
        {
            _errorList.Add(new MdlErrorMessage(parser, errorMessage));
        }

        /// <summary>
        /// Handles the rest of a DEFINE line. numberOfBlocksBeforeThisBlock counts the DEFINE and
        /// MAIN headers met earlier in the first pass. Error branches that return early call
        /// GotoNextEndStatement, so the first pass resumes after the block's END.
        /// </summary>
        internal void LoadDefineBlock(MethodParser methodParser, StringParser parser, PrerunContext prerunContext, int numberOfBlocksBeforeThisBlock)
        {
            string statement;
            // A DEFINE with nothing after it adds no error here and consumes no further lines.
            if (parser.TryGetNextToken(out statement))
            {
                if (statement.Equals("APROG", StringComparison.OrdinalIgnoreCase))
                {
                    string name;
                    if (!parser.TryGetNextToken(out name))
                        AddErrorMessage(parser, "Missing APROG name");

                    // The program is created and loaded even when its name is missing or already
                    // used, so its body is still handed to AProg.Load. Only the first definition
                    // of a name is kept in AProgList.
                    var aprog = new AProg(name, parser.Line);
                    if (!string.IsNullOrEmpty(name) && AProgList.ContainsKey(name))
                        AddErrorMessage(parser, string.Format(CultureInfo.InvariantCulture, "APROG \"{0}\" already defined", name));
                    else
                        AProgList.Add(name ?? "", aprog);

                    if (!parser.IsEndReached())
                        AddErrorMessage(parser, "Unexpected text after APROG name");

                    aprog.Load(methodParser, prerunContext);
                }
                else if (statement.Equals("SPROG", StringComparison.OrdinalIgnoreCase))
                {
                    string name;
                    if (!parser.TryGetNextToken(out name))
                        AddErrorMessage(parser, "Missing SPROG name");

                    // Follows the same rules as APROG above, using SProgList.
                    var sprog = new SProg(name, parser.Line);
                    if (!string.IsNullOrEmpty(name) && SProgList.ContainsKey(name))
                        AddErrorMessage(parser, string.Format(CultureInfo.InvariantCulture, "SPROG \"{0}\" already defined", name));
                    else
                        SProgList.Add(name ?? "", sprog);

                    if (!parser.IsEndReached())
                        AddErrorMessage(parser, "Unexpected text after SPROG name");

                    sprog.Load(methodParser, prerunContext);
                }
                else if (statement.Equals("POSITIONS", StringComparison.OrdinalIgnoreCase))
                {
                    // Positions.Load only runs for a bare DEFINE POSITIONS line with nothing after
                    // it.
                    if (!parser.IsEndReached())
                    {
                        AddErrorMessage(parser, "Unexpected text after \"Define Positions\"");
                    }
                    else
                    {
                        Positions.Load(methodParser, prerunContext);
                    }
                }
                else if (statement.Equals("TRAYS", StringComparison.OrdinalIgnoreCase))
                {
                    if (!parser.IsEndReached())
                    {
                        AddErrorMessage(parser, "Unexpected text after \"DEFINE TRAYS\"");
                        methodParser.GotoNextEndStatement();
                        return;
                    }
                    
                    // A null RackTraysSetup means the command manager provides no tray setup, so
                    // the block is rejected and its body is skipped.
                    if (prerunContext.CommandManager.RackTraysSetup == null)
                    {
                        AddErrorMessage(parser, "The \"DEFINE TRAYS\" block not supported on this system");
                        methodParser.GotoNextEndStatement();
                        return;
                    }

                    // Load numbers blocks with a post-increment, so the first block in the file
                    // receives 0. Any DEFINE or MAIN header earlier in the file makes this value
                    // positive.
                    if (numberOfBlocksBeforeThisBlock > 0)
                    {
                        AddErrorMessage(parser, "The \"DEFINE TRAYS\" block must be the first block in the method");
                        methodParser.GotoNextEndStatement();
                        return;
                    }

                    // The rack manager built from the block replaces this method's own and is also
                    // pushed into the prerun context and the run manager, so later blocks, MAIN
                    // and CheckTrayDefinition all see it. Setting ContainsPrivateTrayDefinition
                    // exempts the method from the required-block check.
                    RackManager = prerunContext.CommandManager.RackTraysSetup.LoadRackManagerFromMethodTrayBlock(methodParser, RackManager);
                    prerunContext.RackManager = RackManager;
                    prerunContext.RunManager.InternalRackManager = RackManager;
                    ContainsPrivateTrayDefinition = true;
                }
                else if (statement.Equals("CALLBACK-COMMANDS", StringComparison.OrdinalIgnoreCase))
                {
                    if (parser.IsEndReached())
                    {
                        AddErrorMessage(parser, "Missing Callback name and arguments after \"DEFINE $CALLBACK-COMMANDS\"");
                        methodParser.GotoNextEndStatement();
                        return;
                    }
                    
                    //Check if duplicate block name
                    string blockName = parser.PeekRestOfLine();
                    if (ReplayBlockManager.IsBlockNameUsed(blockName))
                    {
                        AddErrorMessage(parser, FormattableString.Invariant($"{"DEFINE"} ${"CALLBACK-COMMANDS"} name \"{blockName}\" has already been used"));
                        methodParser.GotoNextEndStatement();
                    }

                    ReplayBlockManager.LoadBlock(parser, methodParser, prerunContext);
                }
                else if (statement.Equals("APPENDMAIN", StringComparison.OrdinalIgnoreCase))
                {
                    if (!parser.IsEndReached())
                    {
                        AddErrorMessage(parser, "Unexpected text after \"DEFINE APPENDMAIN\"");
                        methodParser.GotoNextEndStatement();
                        return;
                    }

                    // Records the line after the header as the start of the block body. The body
                    // is not parsed here; it is skipped up to its END.
                    if (!AppendMainMdlManager.TryAddDefineAppendMainBlock(methodParser.NextLineNumber))
                    {
                        AddErrorMessage(parser, "There shall be only one \"DEFINE APPENDMAIN\"");
                        methodParser.GotoNextEndStatement();
                        return;
                    }

                    methodParser.GotoNextEndStatement();
                }
                else
                {
                    _errorList.Add(new MdlErrorMessage(parser,
                        string.Format(CultureInfo.InvariantCulture, "Expecting {0}, {1} or {2}", "APROG", "SPROG", "POSITIONS")));
                    methodParser.GotoNextEndStatement();
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Load(string fileName, InitialPrerunState initialPrerunState)
        {
            try
            {
                using (StreamReader reader = new StreamReader(fileName, Encoding.GetEncoding(1252), true))
                {
                    Load(reader, initialPrerunState);
                    this.FileName = fileName;
                }
            }
            catch (Exception exception)
            {
                _errorList.Add(new MdlErrorMessage(-1, "Internal error, unhandled exception: " + exception.Message));
            }
        }

        /// <summary>
        /// Uses the Solution metadata of position S1 from DEFINE POSITIONS as the reagent name, and
        /// otherwise returns a fixed descriptive text.
        /// </summary>
        private string GetReagentFlaskName()
        {
            if (Positions.TryGetPosition("S1", out RackPositionData rpData) && rpData.Items.TryGetValue("Solution", out MetadataItem metadataItem))
            {
                return metadataItem.TextValue;
            }
            return "Reagent in position S1";
        }

        /// <summary>
        /// Runs Main's estimation against a fresh EstimationContext seeded with the initial prerun
        /// state. It then stores the totals together with the buffer name, the reagent name and the
        /// temperature changes gathered during that walk. BufferPosition is overwritten only when
        /// the estimation set a buffer position, so null keeps meaning the method leaves the buffer
        /// position unchanged.
        /// </summary>
        private void EstimateRuntimeAndBufferConsumption(InitialPrerunState initialPrerunState)
        {
            var stopWatch = Stopwatch.StartNew();

            var context = new EstimationContext(this.RuntimeAndBufferLogger, initialPrerunState);

            if (context.Logger.IsDebugEnabled)
            {
                context.Logger.Debug("\r\n\r\n\r\n");
                context.Logger.Debug(new String('#', 80));
                context.Logger.Debug(FormattableString.Invariant($"Timestamp: {DateTime.Now:u}"));
                context.Logger.Debug(FormattableString.Invariant($"BufferPosition: {initialPrerunState?.BufferPosition ?? '?'}, BufferPosition: {context.BufferPosition}"));
                context.Logger.Debug("MAIN");
            }

            var consumption = this.Main.EstimateRuntimeAndBufferConsumption(context);

            this.RuntimeAndBufferEstimates = new EstimatesWithMetadata(consumption);
            this.RuntimeAndBufferEstimates.BufferName = context.BufferName;
            this.RuntimeAndBufferEstimates.ReagentName = GetReagentFlaskName();
            this.RuntimeAndBufferEstimates.TemperatureChanges = context.TemperatureChangesBuilder.Build();

            if (context.Logger.IsDebugEnabled)
            {
                context.Logger.Debug("END".PadRight(80, '#'));
                context.Logger.Debug(FormattableString.Invariant($"  Method estimates: {this.RuntimeAndBufferEstimates}"));
                context.Logger.Debug(FormattableString.Invariant($"  Time spent computing estimations: {stopWatch.ElapsedMilliseconds} ms"));
                if (context.IsBufferPositionSet)
                {
                    context.Logger.Debug(FormattableString.Invariant($"  Final BufferPosition: {context.BufferPosition}"));
                }
                context.Logger.Debug(new String('#', 80) + "\r\n\r\n");
            }

            if (context.IsBufferPositionSet)
            {
                this.BufferPosition = context.BufferPosition;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Load(TextReader reader, InitialPrerunState initialPrerunState)
        {
            // Hands _errorList to the parser, so unclosed comment blocks, missing END statements
            // and similar reading errors are recorded in this method's list.
            MethodParser methodParser = new MethodParser(reader, ref this._errorList);
            PrerunContext prerunContext = new PrerunContext(RunManager, this);
            StringParser parser = null;

            try
            {
                // step 1: find the main part, load it
                int mainLineNumber = -1;
                // Counts DEFINE and MAIN headers in file order, which lets LoadDefineBlock enforce
                // that DEFINE TRAYS comes first.
                int numberOfBlocks = 0;
                while (methodParser.TryGetNextLine(out parser))
                {
                    parser.WindToNonwhiteSpaceChar();
                    string token;
                    if (!parser.TryGetNextToken(out token))
                    {
                        AddErrorMessage(parser, "Missing statement");
                    }
                    else if (token.Equals("DEFINE", StringComparison.OrdinalIgnoreCase))
                    {
                        LoadDefineBlock(methodParser, parser, prerunContext, numberOfBlocks++);
                    }
                    else if (token.Equals("MAIN", StringComparison.OrdinalIgnoreCase))
                    {
                        numberOfBlocks++;
                        if (mainLineNumber != -1)
                        {
                            AddErrorMessage(parser, "MAIN block has already been defined");
                        }
                        else
                        {
                            // Remembers the line after the MAIN header and then skips the body.
                            // MAIN is loaded only after every DEFINE block has been read.
                            mainLineNumber = methodParser.NextLineNumber;

                            if (!parser.IsEndReached())
                                AddErrorMessage(parser, "Unexpected text after MAIN");
                        }
                        methodParser.GotoNextEndStatement();
                    }
                    else if (token.Equals("END", StringComparison.OrdinalIgnoreCase))
                    {
                        AddErrorMessage(parser, "END without matching MAIN, DEFINE APROG or DEFINE SPROG");
                    }
                    else
                    {
                        AddErrorMessage(parser, "Commands are not allowed outside MAIN, APROG or SPROG command blocks");
                    }
                }

                // Runs after the first pass, when any DEFINE TRAYS block has already replaced the
                // rack manager held in the prerun context.
                CheckTrayDefinition(prerunContext.CommandManager.RackTraysSetup, prerunContext.RackManager);

                if (mainLineNumber == -1)
                {
                    _errorList.Add(new MdlErrorMessage(1, "Missing MAIN"));
                    return;
                }
                else
                {
                    // Rewinding the cursor to the saved line makes Main.Load read the MAIN body as
                    // the second pass.
                    methodParser.NextLineNumber = mainLineNumber;
                    Main.Load(methodParser, prerunContext);

                    // Estimates are computed only when no error at all was recorded, including
                    // errors from DEFINE blocks, from the parser and from Main.Load.
                    if (_errorList.Count == 0)
                        EstimateRuntimeAndBufferConsumption(initialPrerunState);
                }
            }
            catch (Exception exception)
            {
                // If the exception occurs before any line was read, parser is still null, so a
                // placeholder pointing at the last consumed line carries the error. The message
                // appends the full exception text, not just its Message.
                if (parser == null)
                {
                    parser = new StringParser("null", methodParser.NextLineNumber - 1);
                }
                AddErrorMessage(parser, "Internal error, unhandled exception: " + exception);
            }

            // Reached after a normal load or a caught exception, but not after the return for a
            // missing MAIN.
            NumberOfCycles = prerunContext.NumberOfCycles;
            _injectionTracker = prerunContext.InjectionTracker;
        }

        /// <summary>
        /// Reports a missing DEFINE TRAYS only when the system has a tray setup that requires one,
        /// the method defines no trays itself and the rack manager already holds booked vials. The
        /// error carries position 0, 0.
        /// </summary>
        private void CheckTrayDefinition(RackTraySetup rackTraysSetup, RackManager rackManager)
        {
            if (rackTraysSetup == null)
            {
                return;
            }

            if (rackTraysSetup.IsRequiredInMdl)
            {
                if (this.ContainsPrivateTrayDefinition)
                {
                    return;
                }

                if (rackManager.ContainsAnyBookedVialsInTrays())
                {
                    this._errorList.Add(new MdlErrorMessage(0, 0, "Missing required \"DEFINE TRAYS\" block"));
                }
            }
        }

        /// <summary>
        /// Before Load finishes, or after a load that returned early because MAIN was missing, no
        /// tracker exists and the answer is false.
        /// </summary>
        public bool ContainsAnyOfTheseInjectionTypes(IEnumerable<string> injectionTypeList)
        {
            if (_injectionTracker == null)
                return false;
            return _injectionTracker.ContainsInjectionTypes(injectionTypeList);
        }

        /// <summary>
        /// Needs a loaded method that has not been disposed. A runtime log entry carrying Main's
        /// runtime estimate is started before Main.Run and stopped after it returns.
        /// </summary>
        internal void Run(RunContext context)
        {
            if (this.Main == null)
            {
                throw new RuntimeException("Method not loaded, Main was not found");
            }

            var runTimeLogger = new RuntimeAndBuffer.RuntimeLogger();
            runTimeLogger.Start(">\r\n>\r\n>\r\nMAIN: Sum of all commands", this.Main.RuntimeAndBufferConsumptionEstimates.Runtime);

            this.Main.Run(context);

            runTimeLogger.Stop();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns at once because of _disposed. Disposing releases the current rack
        /// manager, including one built from DEFINE TRAYS, and clears Main, so a later Run throws
        /// RuntimeException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (RackManager != null)
                {
                    this.RackManager.Dispose();
                    this.RackManager = null;
                }

                Main = null;
            }

            _disposed = true;
        }
    }

}
