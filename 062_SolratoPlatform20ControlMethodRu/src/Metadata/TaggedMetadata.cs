using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Control.MethodRun.DataProcessing;

namespace Solrato.Platform20.Control.MethodRun.Metadata
{
	/// <summary>
	/// Meta data can now be tagged with instrumented channels and with an index signifying the use of multiple
	/// injections on the same Sample Stream.
	/// </summary>
	public class TaggedMetadata : MetadataItem
	{
		/// <summary>
		/// A null list means the item applies to all channels, and the same holds for FlowCells.
		/// </summary>
		public IReadOnlyList<int> Channels { get; internal set; }
		public IReadOnlyList<int> FlowCells { get; internal set; }
		/// <summary>
		/// Distinguishes several injections on the same sample stream; 0 by default.
		/// </summary>
		public int InjectIndex { get; internal set; }
		/// <summary>
		/// Text Value
		/// </summary>
		public TaggedMetadata(String name, String text) : this(name, text, null, null, 0) { }
		/// <summary>
		/// Number Value
		/// </summary>
		public TaggedMetadata(String name, double number) : this(name, number, null, null, 0) { }
		/// <summary>
		/// Text Value with Additional Data
		/// </summary>
        public TaggedMetadata(String name, String text, IReadOnlyList<int> channels, IReadOnlyList<int> flowCells, int injectIndex) : base(name, text)
		{
			Channels = channels;
			FlowCells = flowCells;
			InjectIndex = injectIndex;
		}
		/// <summary>
		/// Number Value with Additional Data
		/// </summary>
        public TaggedMetadata(String name, double number, IReadOnlyList<int> channels, IReadOnlyList<int> flowCells, int injectIndex) : base(name, number)
        {
            Channels = channels;
            FlowCells = flowCells;
            InjectIndex = injectIndex;
        }

        /// <summary>
        /// Convert from MetadataItem to TaggedMetadata
        /// </summary>
        public TaggedMetadata(MetadataItem metadata) : base(metadata)
        {
            Channels = null;
            FlowCells = null;
            InjectIndex = 0;
        }

        public bool IsIntendedForChannel(int channel)
        {
            return Channels == null || Channels.Contains(channel);
        }

        public bool IsIntendedForFlowCell(int flowCell)
        {
            return FlowCells == null || FlowCells.Contains(flowCell);
        }

        /// <summary>
        /// Curves that are not IFC dependent never match, even when Channels and FlowCells are
        /// null.
        /// </summary>
        internal bool IsIntendedForCurve(Curve curve)
        {
            // Only curves with a sample stream have a flow channel & flow cell (aka flow path & IFC)
            if (!curve.IsIfcDependent()) { return false; }

            return IsIntendedForChannel(curve.FlowChannel) && IsIntendedForFlowCell(curve.Flowcell);
        }

        /// <summary>
        /// Shallow copy: the channel and flow-cell lists are shared with the original.
        /// </summary>
        public TaggedMetadata Clone()
        {
            return (TaggedMetadata) MemberwiseClone();
        }

        public override String ToString()
        {
            var buffer = new StringBuilder("{ ");
            buffer.Append(base.ToString());
            buffer.Append("; Channels=");
            if (Channels == null)
            {
                buffer.Append("all");
            }
            else
            {
                buffer.Append(String.Join(",", Channels));
            }
            buffer.Append("; FlowCells=");
            if (FlowCells == null)
            {
                buffer.Append("all");
            }
            else
            {
                buffer.Append(String.Join(",", FlowCells));
            }
            buffer.Append("; InjectIndex=");
            buffer.Append(InjectIndex);
            buffer.Append(" }");
            return buffer.ToString();
        }
    }
}
