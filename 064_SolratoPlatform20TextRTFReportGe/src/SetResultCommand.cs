/*
 * Handles SETRESULT <path> [<expression>]: stores a value as a named item of the current result.
 * The path is taken literally when it is quoted, starts with '.' or contains a backslash;
 * otherwise it is evaluated as a string expression to produce the name. With one argument the path
 * must be such a plain name, and its own value is stored under that name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal class SetResultCommand : CommandBase
    {
        private string _argumentString;
        /// <summary>
        /// A leading quote selects quotedpath, taking everything up to the next quote; otherwise
        /// path is the first run of non-space characters, and the rest after whitespace is the
        /// optional value, e.g. "Sec\Item" x*2 gives quotedpath Sec\Item and optional x*2.
        /// </summary>
        private static readonly Regex regex = new Regex( "(?(\")\"(?<quotedpath>[^\\\"]+)\"|(?<path>\\S+))\\s*(?<optional>.*)", RegexOptions.IgnoreCase | RegexOptions.Compiled );

        public SetResultCommand( string commandDefinitionLine, int lineNumber )
            : base( commandDefinitionLine, lineNumber )
        {
            // find the first space
            commandDefinitionLine = commandDefinitionLine.Trim();
            // The first space ends the keyword; a line with no space has no argument and never
            // reaches OnRun.
            int pos = commandDefinitionLine.IndexOf( ' ' );
            if( pos > 0 )
            {
                _argumentString = commandDefinitionLine.Substring( pos + 1 ).Trim();
            }
            else
            {
                _errorDescription = "Missing argument";
            }
        }

        [SuppressMessage( "Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SetResultCommand" )]
        public override void OnRun( BatchEvaluator batchEvaluator )
        {
            Match match = regex.Match( _argumentString );
            if( !match.Success )
            {
                LogException( batchEvaluator, new SyntaxException("Failed to parse: " + _argumentString ) );
                return;
            }

            string variableName;
            bool isFormatted = match.Groups["path"].Success;
            if( isFormatted )
            {
                variableName = match.Groups["path"].Value;

                // Paths starting with '.' or containing a backslash are literal names, not
                // expressions.
                if( variableName.StartsWith( ".", StringComparison.Ordinal ) || variableName.IndexOf( "\\", StringComparison.Ordinal ) >= 0 )
                {
                    isFormatted = false;
                }
            }
            else
            {
                variableName = match.Groups["quotedpath"].Value;
            }

            string optional = match.Groups["optional"].Value;
            Token value;

            if( optional.Length > 0 )
            {
                value = batchEvaluator.Evaluate( optional );
                if( isFormatted )
                {
                    try
                    {
                        // An evaluation error becomes a SyntaxException, which CommandBase.Run
                        // logs.
                        variableName = batchEvaluator.EvaluateString( variableName );
                    }
                    catch( Exception )
                    {
                        throw new SyntaxException( "Failed to evaluate result path expression (first parameter)" );
                    }
                }
            }
            else
            {
                // One-argument form: "SETRESULT Total" stores the value of Total under the name
                // Total.
                if( !isFormatted ) // a result path as the only argument makes no sense
                {
                    LogException( batchEvaluator, new SyntaxException( "Invalid use of the one parameter form of SetResultCommand, use two parameters instead to be able to use paths" ) );
                    return;
                }

                try
                {
                    value = batchEvaluator.Evaluate( variableName );
                    if( value.IsError() )
                    {
                        LogException( batchEvaluator, new SyntaxException( "Failed to evaluate specified variable" ) );
                        return;
                    }
                }
                catch( Exception )
                {
                    throw new SyntaxException( "Failed to evaluate specified variable" );
                }
            }

            batchEvaluator.SetCurrentResultItemValue( variableName, value, true );

            // The log line shows the final name, after any evaluation, with the value in the
            // evaluator's number format.
            batchEvaluator.Log( "Result: " + variableName + " = " + value.GetString( batchEvaluator.NumberFormat ) );
        }
    }
}
