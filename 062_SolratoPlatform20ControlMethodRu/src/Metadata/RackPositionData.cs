/*
 * Stores the metadata of one rack position together with its position name. Names that parse as a
 * tray position are rebuilt in one form, so equal positions share one key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.InternalExceptions;

namespace Solrato.Platform20.Control.MethodRun.Metadata
{
    public class RackPositionData : MetadataCollection
    {
		public string Position { get; protected set; }

        public RackPositionData(string positionName)
        {
		    int definedPosition;
		    string location;
		    // On success the name is rebuilt as "T", the tray number and the location part.
		    // Otherwise it is kept as given, so the stored key depends on what
		    // TryParseTrayPosition accepts.
		    if (PosArgumentDefinition.TryParseTrayPosition(positionName, out definedPosition, out location))
		    {
		        Position = String.Format(CultureInfo.InvariantCulture, "T{0}{1}", definedPosition, location);
            }
		    else
		    {
		        Position = positionName;
		    }
        }

		/// <summary>
		/// Returns a copy
		/// </summary>
		public override object Clone()
        {
			var copy = (RackPositionData) base.Clone();
			// Position is copied explicitly, so the copy carries it however the base Clone builds
			// the object.
			copy.Position = Position;
            return copy;
        }

        [SuppressMessage("ReSharper", "LocalizableElement")]
        public override string ToString()
        {
			// Output is "Position=", the position, ": ", then the base collection's text.
			var buffer = new StringBuilder("Position=");
			    buffer.Append(Position);
			buffer.Append(": ");
			buffer.Append(base.ToString());
			return buffer.ToString();
        }
    }
}
