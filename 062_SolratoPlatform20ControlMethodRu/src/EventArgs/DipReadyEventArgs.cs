using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Control.MethodRun.DataProcessing;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event raised when a MethodRun has detected dip and packed together header and collection of all 
    /// dip-messages within header and curve properties.
    /// </summary>
    public class DipReadyEventArgs : MethodBaseEventArgs
    {
        private Dip[] _dips;

        #region Edit Properties

        /// <summary>
        /// Gets the name of the method run
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the create date.
        /// </summary>
        public DateTimeOffset CreateDate { get; private set; }

        /// <summary>
        /// Gets the values where the dip was read
        /// </summary>
        public DipReadLocation RunLocation { get; private set; }

        /// <summary>
        /// Gets the cycle where dip was read.
        /// </summary>
        public int Cycle { get; private set; }

        /// <summary>
        /// Gets the cycletime at the time when the dip was read. (Only available when run location is DipReadLocation.DuringCycle)
        /// </summary>
        public float? CycleTime { get; private set; }

        /// <summary>
        /// Builds a new read-only wrapper on each call over the array copied in the constructor.
        /// </summary>
        public IReadOnlyList<Dip> Dips => Array.AsReadOnly(_dips);

        #endregion Edit Properties

        #region Constructor(s)

        /// <summary>
        /// For the use of the framework only.
        /// </summary>
        internal DipReadyEventArgs(DipHeaderData header, IEnumerable<Dip> dips)
        {
            // ToArray takes a snapshot, so later changes to the source sequence do not reach this
            // event.
            _dips = dips.ToArray();

            // Copy from header
            Name = header.Name;
            CreateDate = header.CreateDateTime;
            // Cycle 0 is tested first, so a dip read in cycle 0 is StartOfRun even when it was
            // read from a prog.
            if (header.Cycle == 0)
            {
                RunLocation = DipReadLocation.StartOfRun;
            }
            else if (header.IsReadFromAProg)
            {
                RunLocation = DipReadLocation.DuringCycle;
            }
            else
            {
                RunLocation = DipReadLocation.AfterCycle;
            }
            // CycleTime stays null unless the dip was read from a prog.
            if (header.IsReadFromAProg)
            {
                CycleTime = header.CycleTime;
            }
            Cycle = header.Cycle;
        }

        #endregion Constructor(s)

        #region Create New - Debug only

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Name=");
            sb.Append(Name);
            sb.Append(", CreateDate=");
            // Invariant culture keeps the month name and digits the same on every machine.
            sb.Append(CreateDate.ToString("yyyy-MMM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(", RunLocation=");
            sb.Append(RunLocation);
            sb.Append(", Cycle=");
            sb.Append(Cycle);
            sb.Append(", CycleTime=");
            sb.Append(CycleTime == null ? "null" : ((float)CycleTime).ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            sb.Append(", Count=");
            sb.Append(_dips.Length);
            sb.AppendLine(" {");
            foreach (var dip in _dips)
            {
                sb.Append("  ");
                sb.AppendLine(dip.ToString());
            }
            sb.AppendLine("}");

            return sb.ToString();
        }

        #endregion Create New - Debug only
    }
}
