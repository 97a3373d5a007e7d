using Solrato.Platform20.Control.InstrumentManagement.Utilities;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.InstrumentManagement.Activity
{
	/// <summary>
	/// Stored as a byte to keep the value small. Text and Number tell how
	/// HotelMetadataValue.MetadataValue should be read.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
	public enum MetadataValueType : byte
	{
		/// <summary>
		/// The value in <see cref="HotelMetadataValue.MetadataValue"/> is a text string.
		/// </summary>
		Text,

		/// <summary>
		/// The value in <see cref="HotelMetadataValue.MetadataValue"/> is a number.
		/// </summary>
		Number,
	}
}
