namespace Solrato.InstrumentTerminal.ConfigCompare
{
	/// <summary>
	/// Stores information about one line of data that is being compared.
	/// </summary>
	public class ComparedLine
	{
		/// <summary>
		/// The text.
		/// </summary>
		public string Text { get; private set; }

		/// <summary>
		/// Indicates whether this line is the same or different.
		/// </summary>
		public IsDifferent IsDifferent { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="isDifferent">Indicates whether this line is the same or different.</param>
		public ComparedLine( string text, IsDifferent isDifferent )
		{
			Text = text;
			IsDifferent = isDifferent;
		}

		/// <summary>
		/// ToString conversion.
		/// </summary>
		public override string ToString()
		{
			return Text;
		}

		/// <summary>
		/// Create a missing line.
		/// </summary>
		public static ComparedLine CreateMissingLine()
		{
			// Placeholder with empty text, marked as differing because the line exists on only one
			// side.
			return new ComparedLine( "", IsDifferent.AreDifferentOneIsMissing );
		}

		/// <summary>
		/// Set whether the line is different.
		/// </summary>
		/// <param name="isDifferent">Whether the line is different.</param>
		public void SetIsDifferent( IsDifferent isDifferent )
		{
			// The only way to change a line's state after construction. Text stays as given.
			IsDifferent = isDifferent;
		}
	}
}
