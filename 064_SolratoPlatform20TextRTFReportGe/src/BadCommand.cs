/*
 * Holds a parse error in place of an unparsable line; when run, CommandBase.Run logs the non-empty
 * description and skips OnRun.
 */
namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class BadCommand : CommandBase
    {
        public BadCommand( string commandDefinitionLine, int lineNumber, string errorDescription )
            : base( commandDefinitionLine, lineNumber )
        {
            _errorDescription = errorDescription;
        }

        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            batchEvaluator.Log( ErrorDescription );
        }
    }
}
