/*
 * Marks the end of a FOR body during parsing; at run time it does nothing, and text after NEXT is
 * not checked.
 */
namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class NextCommand : CommandBase
    {
        public NextCommand( string commandDefinitionLine, int lineNumber ) : base( commandDefinitionLine, lineNumber )
        {
        }

        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            // Nothing to do really...
        }
    }
}
