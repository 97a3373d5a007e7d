/*
 * ELSE branch of an IF: the IF block keeps it as the last element of its body, and it parses its
 * own body up to ENDIF. When run it reads the owning IF's stored condition result. If that is
 * false it runs its body; otherwise it runs only its trailing ENDIF, which happens when a true IF
 * body reaches it as its final command.
 */
using System.IO;
using System.Text;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class ElseIfCommand : CommandBlock
    {
        private readonly IfThenCommand _ifThenCommand;

        public ElseIfCommand( TextReader stream, string commandDefinitionLine, ref int lineNumber, string arguments, CommandBlock parentBlock )
            : base( commandDefinitionLine, ref lineNumber, parentBlock )
        {
            // ParseCommand creates an ELSE only when the expected terminator is ElseOrEndIf, which
            // IfThenCommand passes for its body.
            _ifThenCommand = (IfThenCommand)parentBlock;

            if( arguments.Length > 0 )
            {
                // The error is set but parsing still continues, so the ELSE body lines are
                // consumed by this block.
                _errorDescription = "Garbage after ELSE command";
            }

            if( ParseCommandBlock( stream, ref lineNumber, BlockTerminationType.EndIf ) == null )
            {
                _commandSequence.Add( new BadCommand( "", lineNumber, "Missing ENDIF command" ) );
            }
        }

        // METHODS
        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            StringBuilder s = new StringBuilder( "ELSE " );
            s.Append( _ifThenCommand.ConditionalResult ? "skipped" : "executed" );
            batchEvaluator.Log( s.ToString() );

            if( !_ifThenCommand.ConditionalResult )
            {
                base.OnRun( batchEvaluator );
            }
            else
            {
                if( TerminationType != BlockTerminationType.EndIf ) // Grammar check
                {
                    throw new SyntaxException( "Missing ENDIF command" );
                }

                // Run the endif command
                EndIfCommand endIfCommand = (EndIfCommand)_commandSequence[ _commandSequence.Count - 1 ];
                endIfCommand.Run( batchEvaluator );
            }
        }
    }
}
