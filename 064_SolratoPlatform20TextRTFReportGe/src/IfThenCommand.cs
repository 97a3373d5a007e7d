/*
 * IF <condition> THEN block: the constructor splits off the trailing THEN and parses the body up
 * to ELSE or ENDIF, keeping that terminator as the body's last element. OnRun evaluates the
 * condition and keeps the boolean for the ELSE block to read. It then either runs the whole body
 * or, when the condition is false, hands over to the ELSE block if there is one.
 */
using System.IO;
using System.Text;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class IfThenCommand: CommandBlock
    {
        private readonly string _condition;
        /// <summary>
        /// Last evaluated condition; ElseIfCommand reads it to decide whether its own body runs.
        /// </summary>
        private bool _conditionalResult;

        public bool ConditionalResult
        {
            get
            {
                return _conditionalResult;
            }
        }
        
        public IfThenCommand( TextReader stream, string commandDefinitionLine, ref int lineNumber, string arguments, CommandBlock parentBlock ) : base( commandDefinitionLine, ref lineNumber, parentBlock )
        {
            // arguments are: condition THEN

            string then = "";
            // THEN must be the last five characters after a space: for "x > 1 THEN" the tail "
            // THEN" trims to "THEN" and the condition is "x > 1", while "x>1THEN" leaves "1THEN"
            // and fails.
            if( arguments.Length >= 6 )
            {
                _condition = arguments.Substring( 0, arguments.Length - 5 ).Trim();
                then = arguments.Substring( arguments.Length - 5 ).Trim();
            }
            else
            {
                _condition = "";
            }

            if( _condition.Length == 0 )
            {
                _errorDescription = "Missing IF-THEN condition";
                return;
            }

            if( !then.Equals( "THEN", System.StringComparison.OrdinalIgnoreCase ) )
            {
                _errorDescription = "IF without THEN";
                return;
            }

            if( ParseCommandBlock( stream, ref lineNumber, BlockTerminationType.ElseOrEndIf ) == null )
            {
                _commandSequence.Add( new BadCommand( "", lineNumber, "Missing ENDIF command" ) );
            }
        }

        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            Token token = batchEvaluator.Evaluate( _condition );

            // An error or a non-boolean result is logged and skips both the body and any ELSE.
            if( token.IsError() )
            {
                LogException( batchEvaluator, token );
                return;
            }
            if( !token.IsBoolean() )
            {
                token.MarkError( ExpressionEvaluatorExceptionType.TypeMismatch, "The condition must give a boolean result, either True or False" );
                LogException( batchEvaluator, token.GetErrorToken() );
                return;
            }

            _conditionalResult = token.GetBoolean();

            StringBuilder s = new StringBuilder( "IF " );
            s.Append( _conditionalResult.ToString() );
            s.Append( " THEN" );
            batchEvaluator.Log( s.ToString() );

            // Then?
            if( _conditionalResult )
            {
                // Do stuff inside the commandblock - All nested blocks are also executed
                base.OnRun( batchEvaluator );
            }
            else // else? End if?
            {
                // On false only the ELSE runs, through Run so its line is logged; on true the ELSE
                // still runs as the body's last command and then skips its own body.
                if( TerminationType == BlockTerminationType.ElseIf )
                {
                    // Execute the else block
                    ElseIfCommand elseCommand = (ElseIfCommand)_commandSequence[ _commandSequence.Count - 1 ];
                    elseCommand.Run( batchEvaluator );
                }
                else if( TerminationType != BlockTerminationType.EndIf ) // Grammar check
                {
                    throw new SyntaxException( "Missing ENDIF command" );
                }
            }
        }
    }
}
