/*
 * Describes one dip header: the cycle number, name, normalization flag and whether it was read
 * from AProg are fixed at construction, and the creation time is taken from the local clock.
 * CycleTime is the only value that can be set afterwards, and only from within the assembly.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    public class DipHeaderData
    {
        private readonly DateTimeOffset _createDateTime;

        // -----------------------------------------------------------------------------------
        public DipHeaderData(int cycle, bool isReadFromAProg, string name, bool isNormalized)
        {
            Cycle = cycle;
            IsReadFromAProg = isReadFromAProg;
            Name = name;
            IsNormalized = isNormalized;
            // Captured once, when the header object is created, in local time together with its
            // offset.
            _createDateTime = DateTimeOffset.Now;
        }

        // -----------------------------------------------------------------------------------
        public string Name { get; private set; }

        // -----------------------------------------------------------------------------------
        public DateTimeOffset CreateDateTime => _createDateTime;

        // -----------------------------------------------------------------------------------
        public int Cycle { get; private set; }

        // -----------------------------------------------------------------------------------
        public bool IsReadFromAProg { get; private set; }

        // -----------------------------------------------------------------------------------
        public bool IsNormalized { get; private set; }

        // -----------------------------------------------------------------------------------
        public float? CycleTime { get; internal set; }
    }
}
