/*
 * Handles the FORMAT = <format> line: the constructor extracts the text after the keyword and '='.
 * OnRun builds a VariableFormat from that text, installs it as the current format on the
 * evaluator's formatted values and logs how it was read.
 */
using System.Text;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class  FormatCommand : CommandBase
    {
        private readonly string _formatString;

        // CONSTRUCTORS
        public FormatCommand( string commandDefinitionLine, int lineNumber )
            : base( commandDefinitionLine, lineNumber )
        {
            commandDefinitionLine = commandDefinitionLine.Trim();

            // find the equal sign
            int pos = commandDefinitionLine.IndexOfAny( "= ".ToCharArray() );
            if( pos < 0 )
            {
                _errorDescription = "Invalid FORMAT command syntax";
                return;
            }

            string command = commandDefinitionLine.Substring( 0, pos ).Trim();
            // For "FORMAT = 0.00" the first delimiter is the space at index 6, so the command is
            // "FORMAT" and the rest, with leading '=' and spaces trimmed, is "0.00"; "FORMAT=0.00"
            // splits at the '=' with the same result.
            _formatString = commandDefinitionLine.Substring( pos + 1 ).TrimStart( "= ".ToCharArray()).Trim();

            if( !command.Equals( "FORMAT", System.StringComparison.OrdinalIgnoreCase ) )
            {
                _errorDescription = "Invalid FORMAT command syntax";
                return;
            }
        }

        // METHODS
        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            VariableFormat format = new VariableFormat( _formatString );

            // set the string type
            batchEvaluator.FormattedVariableValues.CurrentVariableFormat = format;

            StringBuilder s = new StringBuilder( "FORMAT: " );
            s.Append( format.FormatString );
            s.Append( "  " );
            s.Append( "'Font Pitch'=" );
            // The log line shows the font pitch and whether strings are converted, as the
            // VariableFormat interpreted the text.
            s.Append( format.FontType.ToString() );
            s.Append( "  " );

            s.Append( format.ConvertStringsToNumbersWhenPossible ? "'Convert strings to numbers if possible'" : "'Leave variable types unconverted'" );

            batchEvaluator.Log( s.ToString() );
        }
    }
}
