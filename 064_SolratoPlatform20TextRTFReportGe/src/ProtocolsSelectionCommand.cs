/*
 * Handles the [Protocols] section: each line is an assignment whose boolean value decides whether
 * the protocol section with that name runs. Each assignment is evaluated in a separate evaluator
 * on the same result file. There, a name that evaluator cannot resolve counts as true if it is one
 * of the file's tags and false otherwise. The first true assignment that names a defined section
 * runs that section, and StopRun then ends the script whether or not a match was found.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class ProtocolsSelectionCommand : CommandBlock
    {
        public const string PROTOCOLS_SECTIONNAME = "Protocols";
        private BatchEvaluator _protocolsEvaluator;
        /// <summary>
        /// File tags of the current result file, compared ignoring case and rebuilt at each run.
        /// </summary>
        private readonly Hashtable _fileTags = new Hashtable( StringComparer.InvariantCultureIgnoreCase );
        /// <summary>
        /// Tag lookups made while evaluating the current assignment, name to answer, used only for
        /// the log.
        /// </summary>
        private readonly Hashtable _logVariables = new Hashtable( StringComparer.InvariantCultureIgnoreCase );

        [SuppressMessage( "Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IEqualityComparer)" )]
        public ProtocolsSelectionCommand( TextReader stream, string commandDefinitionLine, ref int lineNumber, CommandBlock parentBlock )
            : base( commandDefinitionLine, ref lineNumber, parentBlock )
        {
            if( parentBlock.GetRootCommandBlock() != parentBlock )
            {
                _errorDescription = "New Protocols cannot be defined inside loops or conditional statements";
                return;
            }

            // Registering itself in the root's table and sequence is what makes it run; a second
            // [Protocols] section only gets an error.
            if( parentBlock.Protocols.ContainsKey( PROTOCOLS_SECTIONNAME ) )
            {
                _errorDescription = "Only one protocols selection command is allowed";
                return;
            }

            parentBlock.Protocols.Add( PROTOCOLS_SECTIONNAME, this );
            parentBlock.CommandSequence.Add( this );

            // Reads the assignment lines until the next section header.
            ParseCommandBlock( stream, ref lineNumber, BlockTerminationType.NewSection );
        }

        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            batchEvaluator.SetFoundMatchingProtocol( false );
            
            // A fresh evaluator for each run, with its unknown-variable handler wired to the file
            // tags below.
            _protocolsEvaluator = new BatchEvaluator();
            _protocolsEvaluator.AttachToResultFile( batchEvaluator.ResultFile );
            _protocolsEvaluator.UnknownVariable += _protocolsEvaluator_UnknownVariable;

            _fileTags.Clear();
            foreach( string tag in batchEvaluator.ResultFile.FileTags )
            {
                _fileTags[ tag ] = tag;
            }

            foreach( CommandBase command in _commandSequence )
            {
                VariableAssignmentCommand variableAssignmentCommand = command as VariableAssignmentCommand;
                // Variable assignment     
                if( variableAssignmentCommand != null )
                {
                    // Run below logs into the protocols evaluator, so the line is logged on the
                    // main evaluator here first.
                    variableAssignmentCommand.LogCommand( batchEvaluator );
                    // Cleared per assignment so the "Variables:" line lists only the tags this
                    // expression looked up.
                    _logVariables.Clear();
                    variableAssignmentCommand.Run( _protocolsEvaluator );
                    LogBooleanExpression( batchEvaluator, variableAssignmentCommand );

                    VariableAssignmentCommand assignCommand = variableAssignmentCommand;
                    // Example: if the file has tag X, "P1 = X" is true and runs the section [P1];
                    // a name that is not a tag counts as false, and the loop moves on.
                    if( assignCommand.Value != null && assignCommand.Value.IsBoolean() && assignCommand.Value.GetBoolean() == true )
                    {
                        batchEvaluator.Log( "Run Protocol: " + assignCommand.Name );
                        // The lookup ignores case; a true assignment naming no section is logged
                        // and the search continues with the next line.
                        if( GetRootCommandBlock().Protocols.ContainsKey( assignCommand.Name ) )
                        {
                            batchEvaluator.SetFoundMatchingProtocol( true );
                            SubProtocolCommand subProtocolCommad = (SubProtocolCommand)GetRootCommandBlock().Protocols[ assignCommand.Name ];
                            subProtocolCommad.Run( batchEvaluator );
                            StopRun();
                            return;
                        }
                        batchEvaluator.Log( "Error: Cannot find Protocol [" + assignCommand.Name + "]" );
                    }
                }
                else
                {
                    command.LogCommand( batchEvaluator );
                    batchEvaluator.Log( "Error: Not allowed in Protocols definition" );
                }
            }

            // Reached when no assignment matched a section; stopping still prevents the root's
            // remaining commands from running.
            StopRun(); // Stop other protocols from running
            batchEvaluator.Log( "Error: No matching protocol found" );
        }

        private void LogBooleanExpression( BatchEvaluator evaluator, VariableAssignmentCommand command )
        {
            StringBuilder s = new StringBuilder();
            foreach( DictionaryEntry entry in _logVariables )
            {
                if( s.Length > 0 )
                {
                    s.Append( "; " );
                }
                s.Append( (string)entry.Key );
                s.Append( "=" );
                // Appending a bool writes True or False, e.g. "Variables: X=True; Y=False".
                s.Append( (bool)entry.Value );
            }
            evaluator.Log( "Variables: " + s );
            if( command.Value != null && command.Value.IsBoolean() )
            {
                evaluator.Log( command.Value.GetBoolean() ? "Match!" : "No match" );
            }
            else
            {
                evaluator.Log( "Error: Not a valid boolean expression" );
            }
        }

        /// <summary>
        /// Only names the protocols evaluator cannot resolve reach here; each answer becomes a
        /// boolean token and is recorded for the log.
        /// </summary>
        private void _protocolsEvaluator_UnknownVariable( object sender, UnknownVariableEventArgs e )
        {
            bool answer = _fileTags.ContainsKey( e.Name );
            e.ReturnValue = new Token( answer );
            _logVariables[ e.Name ] = answer;
        }
    }
}
