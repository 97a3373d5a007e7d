/*
 * Holds an immutable source file name and line number and renders them in invariant culture as
 * "File: x.cs, Line: 42".
 */
using System;

namespace Solrato.InstrumentCommunication.Trace
{
    public class DebugOrigin
    {
        public DebugOrigin(string sourceFile, int sourceLine)
        {
            SourceFile = sourceFile;
            SourceLine = sourceLine;
        }

        public string SourceFile { get; }

        public int SourceLine { get; }

        public override string ToString()
        {
            return FormattableString.Invariant($"File: {SourceFile}, Line: {SourceLine}");
        }
    }
}
