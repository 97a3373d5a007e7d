/*
 * Base of the script commands: each holds its source line, its line number and an error
 * description that a constructor fills when the line cannot be parsed. Run is the entry point
 * callers use: it logs the numbered source line, logs and skips a command with a parse error, and
 * otherwise advances progress and calls the subclass's OnRun. Any exception from OnRun is turned
 * into log lines there. The LogException overloads share one format, an "Error:" line followed by
 * the expression with the failing character marked.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    internal abstract class CommandBase
    {
        // MEMBERS
        private readonly string _commandDefinitionLine;
        private readonly int _lineNumber;

        /// <summary>
        /// Empty means the line parsed; any non-empty text makes Run log it and skip OnRun.
        /// </summary>
        protected string _errorDescription = "";

        // PROPERTIES
        public string ErrorDescription 
        {
            get
            {
                return _errorDescription;
            }
        }

        // CONSTRUCTORS
        public CommandBase( string commandDefinitionLine, int lineNumber )
        {
            _commandDefinitionLine = commandDefinitionLine;
            _lineNumber = lineNumber;
        }
        // METHODS

        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public void Run( BatchEvaluator batchEvaluator )
        {
            LogCommand( batchEvaluator );
            if( _errorDescription.Length > 0 )
            {
                batchEvaluator.Log( "Error: " + _errorDescription );
                return;
            }
            try
            {
                batchEvaluator.UpdateRunProgress();
                // An exception from OnRun ends only this command; the enclosing block's loop goes
                // on with its next command.
                OnRun( batchEvaluator );
            }
            catch( Exception ex )
            {
                LogException( batchEvaluator, ex );
            }
        }

        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void LogException( BatchEvaluator batchEvaluator, ExpressionEvaluatorException ex )
        {
            StringBuilder s = new StringBuilder( "Error: " );
            // Evaluation errors report the wrapped exception's message when there is one; an
            // unknown variable is reported as "Value not available" instead of its raw message.
            if( ex.Type == ExpressionEvaluatorExceptionType.EvaluationException )
            {
                s.Append( ex.InnerException != null ? ex.InnerException.Message : ex.Message );
            }
            else
            {
                s.Append( ex.Type == ExpressionEvaluatorExceptionType.UnknownVariable ? "Value not available" : ex.Message );
            }

            batchEvaluator.Log( s.ToString() );
            batchEvaluator.Log( ex.GetExpressionWithOffendingCharMarked() );
        }

        public void LogException( BatchEvaluator batchEvaluator, Exception ex )
        {
            // Expression errors go to the detailed overload; any other exception gets a single
            // "Exception:" line without expression marking.
            ExpressionEvaluatorException evalEx = ex as ExpressionEvaluatorException;
            if( evalEx != null )
            {
                LogException( batchEvaluator, evalEx );
            }
            else
            {
                batchEvaluator.Log( "Exception: " + ex.Message );
            }
        }

        [SuppressMessage( "Microsoft.Performance", "CA1822:MarkMembersAsStatic" )]
        public void LogException( BatchEvaluator batchEvaluator, Token token )
        {
            StringBuilder s = new StringBuilder( "Error: " );
            if( token.ExceptionType == ExpressionEvaluatorExceptionType.EvaluationException )
            {
                s.Append( token.ExceptionMessage );
            }
            else
            {
                s.Append( token.ExceptionType == ExpressionEvaluatorExceptionType.UnknownVariable ? "Value not available" : token.ExceptionMessage );
            }

            batchEvaluator.Log( s.ToString() );
            // Marks the failing position within the expression the token came from.
            batchEvaluator.Log( token.MarkPositionInExpression( token.ParentExpression ) );
        }

        public void LogCommand( BatchEvaluator batchEvaluator )
        {
            StringBuilder s = new StringBuilder( _lineNumber.ToString( "000", CultureInfo.InvariantCulture ) );
            s.Append( ": " );
            s.Append( _commandDefinitionLine );

            batchEvaluator.LogInput( s.ToString() );
        }

        public abstract void OnRun( BatchEvaluator batchEvaluator );
    }
}
