/*
 * Holds a fixed table of expression operators, each with a numeric priority and a
 * right-associativity flag, and answers lookups against it while ignoring case. Any text not in
 * the table, such as a function name, gets FunctionPriority 7, which is above every operator's
 * value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Solrato.Platform20.Common.Expressions
{
    internal static class OperatorTable
    {
        private const int FunctionPriority = 7;
        /// <summary>
        /// Priorities rise from 1 for and, or and xor, through 2 for comparisons, 3 for + and -, 4
        /// for *, / and mod, and 5 for ^, to 6 for the unary ±. The collection initializer calls
        /// Add, so a repeated key would throw when the class is first used.
        /// </summary>
        private static readonly Dictionary<string, OperatorEntry> Operators = new Dictionary<string, OperatorEntry>(StringComparer.OrdinalIgnoreCase)
        {
            {"and", new OperatorEntry("and", TokenTypes.BinaryOperator, 1)},
            {"or", new OperatorEntry("or", TokenTypes.BinaryOperator, 1)},
            {"xor", new OperatorEntry("xor", TokenTypes.BinaryOperator, 1)},
            {"=", new OperatorEntry("=", TokenTypes.BinaryOperator, 2)},
            {">", new OperatorEntry(">", TokenTypes.BinaryOperator, 2)},
            {"<", new OperatorEntry("<", TokenTypes.BinaryOperator, 2)},
            {"<>", new OperatorEntry("<>", TokenTypes.BinaryOperator, 2)},
            {">=", new OperatorEntry(">=", TokenTypes.BinaryOperator, 2)},
            {"<=", new OperatorEntry("<=", TokenTypes.BinaryOperator, 2)},
            {"+", new OperatorEntry("+", TokenTypes.BinaryOperator, 3)},
            {"-", new OperatorEntry("-", TokenTypes.BinaryOperator, 3)},
            {"*", new OperatorEntry("*", TokenTypes.BinaryOperator,4) },
            {"/", new OperatorEntry("/", TokenTypes.BinaryOperator,4) },
            {"mod", new OperatorEntry("mod", TokenTypes.BinaryOperator, 4) },
            {"^", new OperatorEntry("^", TokenTypes.BinaryOperator, 5, true) },
            {"±", new OperatorEntry("±", TokenTypes.UnaryOperator, 6) },
        };

        /// <summary>
        /// Case is ignored, so "AND" and "and" both get priority 1.
        /// </summary>
        public static int GetOperatorPriority(string theOperator)
        {
            OperatorEntry entry;
            if (Operators.TryGetValue(theOperator, out entry))
            {
                return entry.Priority;
            }
            return FunctionPriority;
        }

        /// <summary>
        /// Only ^ is marked right-associative. Unknown text returns false instead of throwing.
        /// </summary>
        public static bool IsOperatorRightAssociative(string theOperator)
        {
            OperatorEntry entry;
            return Operators.TryGetValue(theOperator, out entry) && entry.RightAssociative;
        }

        /// <summary>
        /// The keys are upper-cased in the result, so word operators come back as AND, OR, XOR and
        /// MOD, while symbols are unchanged.
        /// </summary>
        public static IEnumerable<string> GetOperators()
        {
            return Operators.Keys.Select(key => key.ToUpperInvariant());
        }

        private class OperatorEntry
        {
            [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
            public readonly string Operator;
            [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
            public TokenTypes Type;
            public readonly int Priority;
            public readonly bool RightAssociative;

            public OperatorEntry(string operatorString, TokenTypes operatorType, int operatorPriority, bool isRightAssociative = false)
            {
                Operator = operatorString;
                Type = operatorType;
                Priority = operatorPriority;
                RightAssociative = isRightAssociative;
            }
        }
    }
}
