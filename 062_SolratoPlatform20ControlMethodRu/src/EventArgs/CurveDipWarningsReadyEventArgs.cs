/*
 * Event data pairing dip warning codes with the curve indexes they apply to; position i in Indexes
 * matches position i in Warnings, and Count is the index count.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class CurveDipWarningsReadyEventArgs : CurveBaseEventArgs
	{
		private readonly int[] _indexes;

		private readonly byte[] _warnings;

		public ReadOnlyCollection<byte> Warnings => Array.AsReadOnly(_warnings);

		public ReadOnlyCollection<int> Indexes => Array.AsReadOnly(_indexes);

		public int Count => _indexes.Length;

		public CurveDipWarningsReadyEventArgs(ClientDataSlot clientCurveDataSlot, byte[] warnings, int[] indexes)
			: base(clientCurveDataSlot)
		{
			_warnings = warnings;
			_indexes = indexes;
		}

		/// <summary>
		/// Formats as Count=N followed by one [i: index; warning] group per entry, e.g. Count=1,
		/// [0: 17; 3]; warnings are read by the same position as indexes.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder("Count=");
			stringBuilder.Append(Count);
			for (int i = 0; i < _indexes.Length; i++)
			{
				stringBuilder.Append(", [");
				stringBuilder.Append(i);
				stringBuilder.Append(": ");
				stringBuilder.Append(_indexes[i]);
				stringBuilder.Append("; ");
				stringBuilder.Append(_warnings[i]);
				stringBuilder.Append("]");
			}
			return stringBuilder.ToString();
		}
	}
}
