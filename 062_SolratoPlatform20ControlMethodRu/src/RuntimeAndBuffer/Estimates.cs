using System;
using System.Globalization;
using System.Linq;
using System.Text;


namespace Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer
{
    /// <summary>
    /// The estimated times of a command, "returned" from the methods.
    /// </summary>
    public class Estimates : ICloneable
    {
        /// <summary>
        /// Gets the runtime estimate in seconds.
        /// </summary>
        public int Runtime { get; internal set; }

        /// <summary>
        /// Gets the buffer amount estimate in l.
        /// </summary>
        public int Buffer { get; internal set; }

        /// <summary>
        /// Gets the water amount estimation in l.
        /// </summary>
        public int Water { get; internal set; }

        /// <summary>
        /// Gets the Reagent amount estimation in l.
        /// </summary>
        public int Reagent { get; internal set; }

        /// <summary>
        /// Gets the estimated time left in sleep mode before the method can start and enter
        /// ready mode for commands that support sleep mode setting, e.g.copying a method.
        /// </summary>
        public int RemainingRuntimeWhenReady { get; internal set; }

        /// <summary>
        /// Gets the starting point of the command in the progress calculation i.e.,
        /// if a command is estimated to take 100 s to execute, and the progress
        /// is thereby estimated to be 30% at its start point and 40% at its end point,
        /// the value of ProgressAtStart is 30.
        /// </summary>
        public int ProgressAtStart { get; internal set; }

        /// <summary>
        /// Gets the end point of the command in the progress calculation.
        /// </summary>
        public int ProgressWhenReady { get; internal set; }

        /// <summary>
        /// Adds another estimate together with this.
        /// </summary>
        /// <param name="other"> The other estimate.</param>
        internal void Add(Estimates other)
        {
            Runtime += other.Runtime;
            Buffer += other.Buffer;
            Water += other.Water;
            Reagent += other.Reagent;
        }

        public Estimates()
        {
        }


        public Estimates(Estimates source)
        {
            Runtime = source.Runtime;
            Buffer = source.Buffer;
            Water = source.Water;
            Reagent = source.Reagent;
            RemainingRuntimeWhenReady = source.RemainingRuntimeWhenReady;
            ProgressAtStart = source.ProgressAtStart;
            ProgressWhenReady = source.ProgressWhenReady;
        }

        /// <summary>
        /// A shallow copy; all fields are value types, so the copy is independent.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            if (RemainingRuntimeWhenReady != 0)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, ", RemainingRuntimeWhenReady={0}", RemainingRuntimeWhenReady);
            }
            if (ProgressAtStart != 0 || ProgressWhenReady != 0)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, ", ProgressAtStart={0}, ProgressWhenReady={1}", ProgressAtStart, ProgressWhenReady);
            }
            // Sleep and progress values are shown only when non-zero, for example "Runtime=30,
            // Buffer=0, Water=0, Reagent=0, ProgressAtStart=30, ProgressWhenReady=40".
            return String.Format(CultureInfo.InvariantCulture, "Runtime={0}, Buffer={1}, Water={2}, Reagent={3}{4}", Runtime, Buffer, Water, Reagent, builder);
        }
    }
}
