namespace Solrato.BelbeZo
{
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
#pragma warning disable 618
	/// 
	///  This class provides methods to translate between the Solrato.BelbeZo.ParameterFit enum values and
	///  strings with identical meaning.
	/// 
	[StandardModule()]
	public sealed class ParameterFitTranslation
	{
		// Private Fields
		const string FitConstant = "Constant";
		/// <summary>
		/// These strings are the text form of the enum values; FitToString and StringToFit both use
		/// them, so changing one changes both directions.
		/// </summary>
		const string FitLocal = "Fit local";
		const string FitGlobal = "Fit global";
		///  
		/// Translates a Solrato.BelbeZo.ParameterFit to a string.
		///  
		/// An instance of the Solrato.BelbeZo.ParameterFit enum.
		/// Returns a string corresponding to the given Solrato.BelbeZo.ParameterFit enum value.
		/// If an invalid argument is given.
		/// 
		/// 
		public static string FitToString(ParameterFit fit)
		{
            // Any enum value without a case here, including undefined casts, throws
            // ArgumentException.
            switch (fit)
            {
                case ParameterFit.Fixed:
                    return FitConstant;
                case ParameterFit.FitLocal:
                    return FitLocal;
                case ParameterFit.FitGlobal:
                    return FitGlobal;
                default:
                    throw new ArgumentException("Invalid fit argument.", "fit");
            }
		}

		///  
		/// Translates a string to a Solrato.BelbeZo.ParameterFit. The string shall not be "Hold" or "Compute". This is because "Hold" and "Compute" are not a distinct
		/// instances of Solrato.BelbeZo.ParameterFit.
		///  
		/// A string corresponding to an instance of the Solrato.BelbeZo.ParameterFit enum.
		/// Returns an instance of the Solrato.BelbeZo.ParameterFit enum corresponding to the specified string.
		/// If an invalid argument is given.
		/// 
		/// 
		public static ParameterFit StringToFit(string fit)
		{
			// Matching is exact and case-sensitive; null or other text throws ArgumentException.
			switch (fit)
			{
				case FitConstant:
					return ParameterFit.Fixed;
				case FitLocal:
					return ParameterFit.FitLocal;
				case FitGlobal:
					return ParameterFit.FitGlobal;
				default:
					throw new ArgumentException("Invalid fit argument.", "fit");
			}
		}
	}
}
