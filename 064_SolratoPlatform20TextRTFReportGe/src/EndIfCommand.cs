/*
 * Terminator of an IF or ELSE body; running it does nothing beyond the logged line. Any text after
 * the five letters ENDIF, as in "ENDIF x", is a parse error.
 */
namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class EndIfCommand : CommandBase
    {
        public EndIfCommand( string commandDefinitionLine, int lineNumber )
            : base( commandDefinitionLine, lineNumber )
        {
            if( commandDefinitionLine.Trim().Length > 5 )
            {
                _errorDescription = "Garbage after ENDIF command";
            }
        }

        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            // Nothing to do really...
        }
    }
}
