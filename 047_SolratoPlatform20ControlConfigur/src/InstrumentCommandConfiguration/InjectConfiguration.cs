/*
 * Holds extra-volume settings as strings, plus an unusable-flow-parts value, for one kind of
 * injection. Four constructors each fill a different subset of the properties, and any property a
 * constructor does not assign stays null. The values are kept as given, without being parsed or
 * checked here. ForInjectAndElute maps the inject-and-elute quantities onto the numbered slots of
 * the seven-argument constructor.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class InjectConfiguration : IInjectConfiguration
	{
		/// <summary>
		/// Unlike the other properties, this one has a public setter, so it can still change after
		/// construction.
		/// </summary>
		public string PredipInjectExtraVolume { get; set; }
		public string InjectExtraVolume { get; private set; }
		public string PredipInjectExtraVolume2 { get; private set; }
		public string InjectExtraVolume2 { get; private set; }
		public string InjectExtraVolumeMix { get; private set; }
		public string InjectExtraVolume3 { get; private set; }
		public string InjectExtraVolume4 { get; private set; }
		public string InjectExtraVolume5 { get; private set; }
		/// <summary>
		/// This is get-only and is assigned only by the seven-argument constructor; the other
		/// constructors leave it null.
		/// </summary>
		public string UnusableFlowParts { get; }

		/// <summary>
		/// This constructor leaves InjectExtraVolume3, 4 and 5 and UnusableFlowParts null.
		/// </summary>
		public InjectConfiguration(string predipInjectExtraVolume, string injectExtraVolume, string predipInjectExtraVolume2, string injectExtraVolume2, string injectExtraVolumeMix)
		{
			PredipInjectExtraVolume = predipInjectExtraVolume;
			InjectExtraVolume = injectExtraVolume;
			PredipInjectExtraVolume2 = predipInjectExtraVolume2;
			InjectExtraVolume2 = injectExtraVolume2;
			InjectExtraVolumeMix = injectExtraVolumeMix;
		}

		/// <summary>
		/// This constructor sets only the first two properties and leaves every other one null.
		/// </summary>
		public InjectConfiguration(string predipInjectExtraVolume, string injectExtraVolume)
		{
			PredipInjectExtraVolume = predipInjectExtraVolume;
			InjectExtraVolume = injectExtraVolume;
		}

		/// <summary>
		/// The parameter order differs from the slots: the flanking value goes to
		/// InjectExtraVolume2 and the analyte value to InjectExtraVolume, which leaves
		/// PredipInjectExtraVolume2, InjectExtraVolumeMix and InjectExtraVolume3 to 5 null.
		/// </summary>
		public InjectConfiguration(string predipInjectExtraVolume, string flankingInjectExtraVolume, string analyteInjectExtraVolume)
		{
			PredipInjectExtraVolume = predipInjectExtraVolume;
			InjectExtraVolume = analyteInjectExtraVolume;
			InjectExtraVolume2 = flankingInjectExtraVolume;
		}

		public InjectConfiguration(string predipInjectExtraVolume, string injectExtraVolume, string injectExtraVolume2,
			string injectExtraVolume3, string injectExtraVolume4, string injectExtraVolume5, string unusableFlowParts)
		{
			PredipInjectExtraVolume = predipInjectExtraVolume;
			InjectExtraVolume = injectExtraVolume;
			InjectExtraVolume2 = injectExtraVolume2;
			InjectExtraVolume3 = injectExtraVolume3;
			InjectExtraVolume4 = injectExtraVolume4;
			InjectExtraVolume5 = injectExtraVolume5;
			UnusableFlowParts = unusableFlowParts;
		}

	    /// <summary>
	    /// Maps injection to InjectExtraVolume, elution to InjectExtraVolume2, deposition to
	    /// InjectExtraVolume3, wash to InjectExtraVolume4 and recovered to InjectExtraVolume5, with
	    /// the predip value and UnusableFlowParts set to null.
	    /// </summary>
	    public static InjectConfiguration ForInjectAndElute(string injectionExtraVolume, string elutionExtraVolume,
	        string depositionExtraVolume, string washExtraVolume, string recoveredVolume)
	    {
	        return new InjectConfiguration(null, injectionExtraVolume, elutionExtraVolume, depositionExtraVolume,
	            washExtraVolume, recoveredVolume, null);
	    }
	}
}
