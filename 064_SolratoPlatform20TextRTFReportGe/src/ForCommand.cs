/*
 * FOR loop: the constructor splits "i = start TO end STEP step" into the loop variable and three
 * expressions, then parses the body up to NEXT. OnRun evaluates the three values once as integers
 * and sets the loop variable. It repeats the body while the variable has not passed the end,
 * reading the variable back after each pass so assignments to it inside the body change the
 * iteration.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class ForCommand : CommandBlock
    {
        private readonly string _loopVariableName;
        private readonly string _fromExpression;
        private readonly string _toExpression;
        private readonly string _stepExpression;

        public ForCommand( TextReader stream, string commandDefinitionLine, ref int lineNumber, string arguments, CommandBlock parentBlock )
            : base( commandDefinitionLine, ref lineNumber, parentBlock )
        {
            // FOR i = ? TO ? Step ?

            // get loop variable name
            int pos = arguments.IndexOf( '=' );
            // A missing '=' makes Substring throw, and ParseCommandBlock then records the line as
            // a BadCommand.
            _loopVariableName = arguments.Substring( 0, pos ).Trim();
            arguments = arguments.Substring( pos + 1 ).Trim();

            string argumentsUpper = arguments.ToUpper( CultureInfo.InvariantCulture );
            // Searched in an upper-cased copy so "to" matches in any case; the spaces around it
            // are required, so "1TO5" is not split.
            pos = argumentsUpper.IndexOf( " TO ", StringComparison.Ordinal ); // To works case insensitive
            if( pos == -1 )
            {
                _errorDescription = "FOR command without required TO";
                return;
            }
            _fromExpression = arguments.Substring( 0, pos ).Trim();
            // Trace for "i = 1 TO 10 STEP 2": after '=' the text is "1 TO 10 STEP 2", from is "1",
            // then "10 STEP 2" gives to "10" and step "2".
            arguments = arguments.Substring( pos + 4 ).Trim();

            argumentsUpper = arguments.ToUpper( CultureInfo.InvariantCulture );
            pos = argumentsUpper.IndexOf( " STEP ", StringComparison.Ordinal ); // Step works case insensitive
            if( pos == -1 )
            {
                _stepExpression = "1"; // Default step value
                _toExpression = arguments;
            }
            else
            {
                _toExpression = arguments.Substring( 0, pos ).Trim();
                _stepExpression = arguments.Substring( pos + 6 ).Trim();
            }

            // Parse inside the FOR-loop
            if( ParseCommandBlock( stream, ref lineNumber, BlockTerminationType.Next ) == null )
            {
                _commandSequence.Add( new BadCommand( "", lineNumber, "Missing NEXT " + _loopVariableName + " command" ) );
            }
        }

        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            // Casts truncate toward zero, e.g. 2.7 becomes 2; the end value is fixed here, so
            // changing the end variable inside the body does not move it.
            int startValue = (int)batchEvaluator.EvaluateNumber( _fromExpression );
            int endValue = (int)batchEvaluator.EvaluateNumber( _toExpression );
            int step = (int)batchEvaluator.EvaluateNumber( _stepExpression );

            StringBuilder s = new StringBuilder( "FOR " );
            s.Append( _loopVariableName );
            s.Append( "=" );
            s.Append( startValue );
            s.Append( " TO " );
            s.Append( endValue );
            s.Append( " STEP " );
            s.Append( step );
            batchEvaluator.Log( s.ToString() );

            // Checked after logging so the header still appears; CommandBase.Run catches and logs
            // the exception, and the body never runs.
            if( step == 0 ) // Zero step not allowed
            {
                throw new RtfReportException(RtfReportExceptionType.ForLoopStepValueIsZero );
            }

            // The For statement SetsVariableValue

            batchEvaluator.SetVariableValue( _loopVariableName, startValue );

            Token token = new Token();

            // For 1 TO 5 STEP 2 the body runs with 1, 3 and 5 and the variable ends at 7; a start
            // already past the end runs the body zero times but still sets the variable.
            while( ( step > 0 && startValue <= endValue ) || ( step < 0 && startValue >= endValue ) )// FOR-Loop
            {
                base.OnRun( batchEvaluator );// Run the statements in the FOR-Block

                if( Stop || batchEvaluator.Aborted )
                {
                    return;
                }

                // Checked after the first pass: the body's last command must have been NEXT,
                // otherwise the stream ended inside the loop.
                if( TerminationType != BlockTerminationType.Next )// Grammar check
                {
                    throw new SyntaxException( "Missing NEXT command" );
                }

                // The NEXT statement IncreasesVariable
                if( !batchEvaluator.Variables.GetVariableValue( _loopVariableName, out token ) )
                {
                    throw new RtfReportException( RtfReportExceptionType.FailedToFetchLoopVariable );
                }
                startValue = (int)token.GetNumber( batchEvaluator.NumberFormat );
                startValue += step;

                s = new StringBuilder( _loopVariableName );
                s.Append( "=" );
                s.Append( startValue );
                batchEvaluator.Log( s.ToString() );
                batchEvaluator.SetVariableValue( _loopVariableName, startValue );
            }
        }
    }
}
