/*
 * Exception with only a message, thrown by CreateVariableTable when a formula is missing or names
 * an unknown column.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public class FormulaErrorException : Exception
    {
        public FormulaErrorException(string message) : base(message)
        {
        }
        
    }
}
