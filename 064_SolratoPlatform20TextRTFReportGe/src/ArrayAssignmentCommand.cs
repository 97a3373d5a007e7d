/*
 * Parses and runs a script line of the form NAME(INDEX)=EXPRESSION that stores one element of an
 * array variable. The constructor splits the line into the bare array name, the target text up to
 * the matching ')' and the value expression. It records syntax problems in _errorDescription
 * rather than throwing, so CommandBase.Run logs them and never calls OnRun with half-filled
 * fields. OnRun first evaluates the target text so the array records the index, then evaluates the
 * value. It stores that value under the index and publishes it as a formatted value named
 * NAME(index), and also as a result item when all variables are used as results.
 */
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class ArrayAssignmentCommand : CommandBase
    {
        #region members

        /// <summary>
        /// Text before the first '(', e.g. "A" for "A(i+1) = x*2"; used to find or create the array
        /// variable and to build the element name.
        /// </summary>
        private readonly string _name;
        /// <summary>
        /// Target text including the index brackets, e.g. "A(i+1)"; evaluated in OnRun only to fix
        /// the index, never stored.
        /// </summary>
        private readonly string _arrayNameExpression;
        /// <summary>
        /// Value text after '=', e.g. "x*2"; stays null when the constructor stops with an error.
        /// </summary>
        private readonly string _expression;
        #endregion

        // CONSTRUCTORS
        public ArrayAssignmentCommand( string commandDefinitionLine, int lineNumber ) : base( commandDefinitionLine, lineNumber )
        {
            // parse the line. should be of the form NAME(INDEX)=EXPRESSION

            int pos = commandDefinitionLine.IndexOf( '(' );
            if( pos == -1 )
            {
                // ParseCommandBlock catches this and turns the line into a BadCommand carrying the
                // exception message.
                throw new RtfReportException(RtfReportExceptionType.MissingLeftParenthesisCharacterInArrayAssignment, lineNumber, commandDefinitionLine );
            }
            _name = commandDefinitionLine.Substring( 0, pos );

            // find the end of the name, match bracket level to see if we have ( and to ) as part of the name
            int bracketLevel = 0;
            // Scan from the first '(' counting nesting so brackets inside the index stay part of
            // the target: for "A(f(1))=2" the level goes 1, 2, 1, 0 and the scan stops at the last
            // ')'.
            while( pos < commandDefinitionLine.Length )
            {
                bool breakAfter = false;
                switch( commandDefinitionLine[ pos ] )
                {
                    case '(':
                        bracketLevel++;
                        break;
                    case ')':
                        bracketLevel--;
                        if( bracketLevel <= 0 )
                        {
                            breakAfter = true;
                        }
                        break;
                }
                if( breakAfter )
                {
                    break;
                }

                pos++;
            }

            // The scan ran off the end of the line without closing every bracket.
            if( bracketLevel > 0 )
            {
                _errorDescription = "Missing ')' character in array assignment";
                return;
            }

            // Step past the closing ')' so the Substring below includes it in the target text.
            pos++;

            // Nothing at all follows the ')', so there can be no '=' or value.
            if( pos >= commandDefinitionLine.Length )
            {
                _errorDescription = "Expected '=' character in array assignment, unexpected end of line";
                return;
            }
            _arrayNameExpression = commandDefinitionLine.Substring( 0, pos );
            _expression = commandDefinitionLine.Substring( pos ).Trim();

            // The expression may be empty here: pos was below the length, but the remaining
            // characters may be whitespace only and are trimmed away.
            if( _expression.Length == 0 || _expression[ 0 ] != '=' )
            {
                _errorDescription = "Expected '=' character in array assignment";
                return;
            }
            // remove '='
            _expression = _expression.Substring( 1 ).Trim();

        }

        // METHODS
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            // ArrayAssignmentCommand :  VAR(n) = n + 5

            // Are we clashing with a standard variable?
            if( batchEvaluator.Variables.ContainsVariable( _name ) )
            {
                // yes!
                throw new RtfReportException( RtfReportExceptionType.CannotCreateAnArrayVariableWithSameNameAsAVariable );
            }

            ArrayVariable arrayVariable = batchEvaluator.GetOrCreateArrayVariable( _name );

            // set 'last used index' so the expression gets it
            try
            {
                // The flag is cleared in finally so a failing target evaluation does not leave the
                // array flagged for later expressions.
                arrayVariable.EvaluatingAssignmentTarget = true;
                batchEvaluator.Evaluate( _arrayNameExpression );
            }
            finally
            {
                arrayVariable.EvaluatingAssignmentTarget = false;
            }

            Token result;
            // Evaluation failures are not fatal: an error token or an exception is logged and then
            // stored as the element's value, so the element is assigned either way.
            try
            {
                result = batchEvaluator.Evaluate( _expression );
                if( result.IsError() )
                {
                    LogException( batchEvaluator, result );
                    result = new Token( result.ExceptionType, "Error in previous assignment of array variable." );
                }
            }
            catch( System.Exception ex )
            {
                // An exception, unlike an error token, loses its type and message and becomes a
                // plain "#NA" value.
                result = Token.CreateNA( "#NA" );
                LogException( batchEvaluator, ex );
            }

            // set the value
            result = result.Clone();
            arrayVariable[ arrayVariable.LastUsedIndexString ] = result;

            // Builds the element name, e.g. "A(3)" when the target evaluated to index 3; the same
            // builder is then extended to "A(3)=<value>" for the log line.
            System.Text.StringBuilder variableNameOfCurrentArrayElement = new System.Text.StringBuilder( _name );
            variableNameOfCurrentArrayElement.Append( '(' );
            variableNameOfCurrentArrayElement.Append( arrayVariable.LastUsedIndexString );
            variableNameOfCurrentArrayElement.Append( ")" );
            batchEvaluator.FormattedVariableValues.AddOrReplace( variableNameOfCurrentArrayElement.ToString(), result );

            if( batchEvaluator.UseAllVariablesAsResults )
            {
                batchEvaluator.SetCurrentResultItemValue( variableNameOfCurrentArrayElement.ToString(), result, false );
            }

            variableNameOfCurrentArrayElement.Append( "=" );

            variableNameOfCurrentArrayElement.Append( result.GetString( batchEvaluator.NumberFormat ) );
            batchEvaluator.Log( variableNameOfCurrentArrayElement.ToString() );
        }
    }
}
