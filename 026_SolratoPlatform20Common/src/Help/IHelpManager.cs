using System;

namespace Solrato.Platform20.Common.Help
{
	public interface IHelpManager
	{
		Uri HelpFile { get; }

		/// <summary>
		/// The help topic of the screen shown now; ShowHelp opens it.
		/// </summary>
		IHelpContext CurrentContext { get; set; }

		/// <summary>
		/// The instrument series whose help a topic without a series of its own gets: the
		/// connected instrument's, else the one chosen in the preferences.
		/// </summary>
		void DefineInstrumentRelations(IInstrumentBasedHelpSelection instrumentPreferences, IInstrumentBasedHelpSelection connectedInstrument);

		void ShowHelp();
	}
}
