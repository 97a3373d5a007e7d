/*
 * Turns a script read line by line into a tree of commands and runs it. The root block reads to
 * the end of the stream, while FOR, IF and ELSE blocks call ParseCommandBlock recursively with the
 * terminator they expect. They share the reader and the line counter, and each nested block keeps
 * its terminating NEXT, ELSE or ENDIF as the last element of its own sequence. Section headers
 * create protocol blocks that get the root as parent. Running a block runs its commands in order
 * until StopRun is called or the evaluator is aborted.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class CommandBlock : CommandBase
    {
        /// <summary>
        /// Null only for the root block; walked upwards by GetRootCommandBlock and StopRun.
        /// </summary>
        private readonly CommandBlock _parentBlock;
        /// <summary>
        /// Set by ParseCommandBlock to the kind of terminator that ended this block; not set when
        /// the stream ended first, which the run-time grammar checks in the FOR, IF and ELSE
        /// commands detect.
        /// </summary>
        protected BlockTerminationType TerminationType;
        /// <summary>
        /// Protocol blocks keyed by section name, ignoring case; read by ProtocolsSelectionCommand
        /// through the root block.
        /// </summary>
        private readonly Hashtable _protocols = new Hashtable( StringComparer.InvariantCultureIgnoreCase );
        protected ArrayList _commandSequence = new ArrayList();
        /// <summary>
        /// Set by StopRun on this block and all its ancestors; checked after every command in OnRun
        /// and after each FOR pass.
        /// </summary>
        protected bool Stop;

        public Hashtable Protocols
        {
            get
            {
                return _protocols;
            }
        }

        public ArrayList CommandSequence
        {
            get
            {
                return _commandSequence;
            }
        }

        // CONSTRUCTORS
        [SuppressMessage( "Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)" )]
        public CommandBlock( string commandDefinitionLine, ref int lineNumber, CommandBlock parentBlock )
            : base( commandDefinitionLine, lineNumber )
        {
            _parentBlock = parentBlock;
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)" )]
        public CommandBlock( TextReader stream )
            : base( "", 0 )
        {
            _parentBlock = null;
            int lineNumber = 0;
            ParseCommandBlock( stream, ref lineNumber, BlockTerminationType.EndOfFile );
        }

        // METHODS
        [SuppressMessage( "Microsoft.Performance", "CA1800:DoNotCastUnnecessarily" )]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        protected CommandBase ParseCommandBlock( TextReader stream, ref int lineNumber, BlockTerminationType expectedBlockEnd )
        {
            // Reads lines into this block until the expected terminator or the end of the stream.
            // Returns the terminating command, the next section block when a section ends, or null
            // at end of stream, which nested callers treat as a missing terminator. An exception
            // while handling one line becomes a BadCommand for that line and parsing continues.
            char[] delimiters = new[] { ' ', '=', '(' };
            while( true )
            {
                // Peek before ReadLine so end of stream returns null here instead of handing a
                // null line to the parsing below.
                if( stream.Peek() == -1 )
                {
                    return null; // End of file
                }

                string line = stream.ReadLine();
                lineNumber++;
                
                // Replace nasty characters
                line = StringParser.ReplaceNastyCharacters( line );
                // Tabs become spaces so the space delimiter below also splits tab-separated
                // command words.
                line = line.Replace( '\t', ' ' ).Trim();

                try
                {
                    // Lines starting with '!' or ';' are comments and produce no command.
                    if( line.Length != 0 && !line.StartsWith( "!", StringComparison.Ordinal ) && !line.StartsWith( ";", StringComparison.Ordinal ) ) // Skip comments and blank lines
                    {
                        // Section start?
                        if( line.StartsWith( "[", StringComparison.Ordinal ) && line.EndsWith( "]", StringComparison.Ordinal ) )
                        {
                            // e.g. "[Protocols]" gives "Protocols", which is then matched ignoring
                            // case.
                            string sectionName = line.Substring( 1, line.Length - 2 );
                            // Section blocks get the root block as parent, whatever block is
                            // currently being parsed.
                            CommandBlock rootCommandBlock = GetRootCommandBlock();
                            CommandBlock commandBlock;

                            if( String.Equals( sectionName, ProtocolsSelectionCommand.PROTOCOLS_SECTIONNAME, StringComparison.OrdinalIgnoreCase ) )
                            {
                                // This section block reads the following lines itself and
                                // registers itself with the root; nothing is added to this block's
                                // sequence here.
                                commandBlock = new ProtocolsSelectionCommand( stream, line, ref lineNumber, rootCommandBlock );
                            }
                            else
                            {
                                commandBlock = new SubProtocolCommand( stream, line, ref lineNumber, rootCommandBlock, sectionName );
                            }

                            // Inside a section, a new header ends the current section: the freshly
                            // built block is handed back, so each section is built while the one
                            // before it is still parsing.
                            if( expectedBlockEnd == BlockTerminationType.NewSection )
                            {
                                return commandBlock;
                            }
                        }
                        // FORMAT command?
                        else if( line.Length > 6 && String.Equals( line.Substring( 0, 6 ), "FORMAT", StringComparison.OrdinalIgnoreCase ) && line.Substring( 6 ).Trim().StartsWith( "=", StringComparison.Ordinal ) )
                        {
                            // Needs the word FORMAT followed, after optional spaces, by '=':
                            // "format = 0.00" lands here, while "FORMATX=1" falls through and
                            // becomes a variable assignment.
                            _commandSequence.Add( new FormatCommand( line, lineNumber ) );
                        }
                        else
                        {
                            // no, just another normal command

                            int pos = line.IndexOfAny( delimiters );
                            
                            // The first of space, '=' or '(' decides the kind of line: "FOR i = 1
                            // TO 3" has a space first and is a command, "X=5" is an assignment and
                            // "A(2)=5" an array assignment. "X = 5" also takes the command path,
                            // where ParseCommand recognises it.
                            if( pos == -1 || line[ pos ] == ' ' ) // Is it a command or a variable assignment?
                            {
                                // It's a command
                                CommandBase command = ParseCommand( stream, line, ref lineNumber, expectedBlockEnd );
                                // The terminator is added before returning, so it is the last
                                // element of the sequence; IfThenCommand and ElseIfCommand rely on
                                // this to find their ELSE or ENDIF.
                                _commandSequence.Add( command );

                                // Exit strategy
                                if( expectedBlockEnd == BlockTerminationType.Next && command is NextCommand )
                                {
                                    TerminationType = BlockTerminationType.Next;
                                    return command;
                                }

                                // An IF body ends at either ELSE or ENDIF, while an ELSE body ends
                                // only at ENDIF.
                                if( expectedBlockEnd == BlockTerminationType.ElseOrEndIf )
                                {
                                    if( command is EndIfCommand )
                                    {
                                        TerminationType = BlockTerminationType.EndIf;
                                        return command;
                                    }
                                    if( command is ElseIfCommand )
                                    {
                                        TerminationType = BlockTerminationType.ElseIf;
                                        return command;
                                    }
                                }

                                // Only End if
                                if( expectedBlockEnd == BlockTerminationType.EndIf && command is EndIfCommand )
                                {
                                    TerminationType = BlockTerminationType.EndIf;
                                    return command;
                                }
                            }
                            else
                            {
                                // It's a variable assignment:
                                switch( line[ pos ] )
                                {
                                    case '=':
                                        _commandSequence.Add( new VariableAssignmentCommand( line, lineNumber ) );
                                        break;
                                    case '(':
                                        _commandSequence.Add( new ArrayAssignmentCommand( line, lineNumber ) );
                                        break;
                                    default:
                                        _commandSequence.Add( new BadCommand( line, lineNumber, "Invalid command: Bad command delimiter '" + line[ pos ].ToString() + "'" ) );
                                        break;
                                }
                            }
                        }
                    }
                }
                catch( Exception ex )
                {
                    // Keeps the failing line as a BadCommand so the error is logged when the
                    // script runs instead of aborting the parse.
                    _commandSequence.Add( new BadCommand( line, lineNumber, ex.Message ) );
                }
            }
        }

        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
        protected CommandBase ParseCommand( TextReader stream, string line, ref int lineNumber, BlockTerminationType expectedBlockEnd )
        {
            // Find the argument string
            string commandName;
            string arguments;
            // Splits at the first space: "IF x > 1 THEN" gives command "IF" and arguments "x > 1
            // THEN".
            int splitPos = line.IndexOf( ' ' );
            if( splitPos == -1 )
            {
                commandName = line;
                arguments = "";
            }
            else
            {
                commandName = line.Substring( 0, splitPos );
                arguments = line.Substring( splitPos ).Trim();
            }
            
            // Variable assignment?
            if( arguments.StartsWith( "=", StringComparison.Ordinal ) )
            {
                // A space before '=' routes assignments here, e.g. "X = 5" has arguments "= 5".
                return new VariableAssignmentCommand( line, lineNumber );
            }

            // All command words are in upper case
            commandName = commandName.ToUpper( CultureInfo.InvariantCulture );
            // Block commands receive the reader and this block as parent and consume their body
            // lines during construction. Terminators are accepted only where the caller expects
            // them, so a NEXT outside a FOR or a second ELSE inside an ELSE body becomes a
            // BadCommand.
            switch( commandName )
            {
                case "FOR":
                    return new ForCommand( stream, line, ref lineNumber, arguments, this );
                case "NEXT":
                    if( expectedBlockEnd == BlockTerminationType.Next )
                    {
                        return new NextCommand( line, lineNumber );
                    }
                    return new BadCommand( line, lineNumber, "NEXT without FOR" );
                case "IF":
                    return new IfThenCommand( stream, line, ref lineNumber, arguments, this );
                case "ELSE":
                    if( expectedBlockEnd == BlockTerminationType.ElseOrEndIf )
                    {
                        return new ElseIfCommand( stream, line, ref lineNumber, arguments, this );
                    }
                    return new BadCommand( line, lineNumber, "ELSE without IF" );
                case "ENDIF":
                    if( expectedBlockEnd == BlockTerminationType.ElseOrEndIf || expectedBlockEnd == BlockTerminationType.EndIf )
                    {
                        return new EndIfCommand( line, lineNumber );
                    }
                    return new BadCommand( line, lineNumber, "ENDIF without IF" );
                case "SETRESULT":
                    return new SetResultCommand( line, lineNumber );
                case "SETRESULTPATH":
                    return new SetResultPathCommand( false, line, lineNumber );
                case "SETRESULTROOT":
                    return new SetResultPathCommand( true, line, lineNumber );
                case "SETSKIPRESULTID":
                    return new SetSkipResultIdCommand( line, lineNumber );
                case "USEALLRESULTS":
                    return new UseAllResultsCommand( line, lineNumber );
                default:
                    return new BadCommand( line, lineNumber, "Unrecognized command" );
            }
        }

        // Returns the block that is the parent to all other blocks (the one that is executed first in the script)
        public CommandBlock GetRootCommandBlock()
        {
            // Recurses up the parent chain, so nested blocks and section blocks all reach the same
            // root.
            if( _parentBlock != null )
            {
                return _parentBlock.GetRootCommandBlock();
            }

            return this;
        }

        // Stops the execution in the root command block
        public void StopRun()
        {
            // Setting Stop on every ancestor makes each enclosing OnRun loop return after its
            // current command, up to and including the root.
            Stop = true;

            if( _parentBlock != null )
            {
                _parentBlock.StopRun();
            }
        }

        // Executes a block of commands
        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            // Cleared at the start so a stop left over from an earlier run does not end this one
            // at once.
            Stop = false;
            foreach( CommandBase command in _commandSequence )
            {
                command.Run( batchEvaluator );
                if( Stop || batchEvaluator.Aborted )
                {
                    return;
                }
            }
        }
    }
}
