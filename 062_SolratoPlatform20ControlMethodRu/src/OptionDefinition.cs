using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun
{
	/// <summary>
	/// Contains information about the options of a Queuing Language line based command.
	/// </summary>
	internal class OptionDefinition
	{
		#region Properties

		/// <summary>
		/// Holds the argument definition of this option.
		/// </summary>
		private readonly ArgumentDefinitionBase _argument;

		/// <summary>
		/// Defines the argument of this option.
		/// </summary>
		public ArgumentDefinitionBase Argument
		{
			get { return _argument; }
		}

		#region Default value

		/// <summary>
		/// Contains the optional default value for this command's option.
		/// </summary>
		public string DefaultValue { get; set; }

		/// <summary>
		/// Returns whether or not a default value has been specified.
		/// </summary>
		public bool ContainsDefaultValue
		{
			// A default made only of whitespace counts as no default.
			get { return !string.IsNullOrWhiteSpace(DefaultValue); }
		}

		#endregion

		#region Compile the replacement value

		/// <summary>
		/// Contains a collection of value set that are contained within this option
		/// where each set has a replacement value set.
		/// </summary>
		/// <remarks>
		/// If there are no compile time value option replacement, this is null.
		/// </remarks>
		private Dictionary<string, string> _replacementValues;

		/// <summary>
		/// Whether or not the values contain a compile time option replacement value.
		/// </summary>
		public bool ContainsReplacementValues { get { return _replacementValues != null; } }

		#endregion

		#region Argument datatype constraint

		/// <summary>
		/// Returns false if the option requires a numeric argument such as with the i timing rule
		/// or if the argument is not allowed to be an empty value (e.g. this is a 
		/// mandatory argument with a datatype such as number, subprogram name or similar).
		/// Therefore return is:
		///	"if option argument supports empty strings (to indicate no value/unspecified value)" 
		/// </summary>
		public bool IsEmptyArgumentSupported { get { return _argument.IsEmptyArgumentSupported; } }

		#endregion

		#region Exclusive attribute

		/// <summary>
		/// Options are by definition inclusive, but some commands may enforce that only 
		/// a subset of the available options can be supplied for a a given command
		/// line. The implementation differentiates between syntax errors (being invalid options)
		/// vs option values that cannot co-exist (such as specifying two options that
		/// supply coordinates). 
		/// 
		/// If an option is configured as being exclusive, then the validation sees 
		/// this as not permitted (since command code may have enforced this in the 
		/// past when options where handled by the command as opposed to being their
		/// own abstraction).
		/// </summary>
		public readonly bool IsExclusive;

		#endregion

		/// <summary>
		/// Holds the flag character of the option.
		/// </summary>
		public readonly char FlagChar;

		/// <summary>
		/// Indicates whether or not this option has been used.
		/// </summary>
		internal bool IsUsed { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes an option definition for commands implemented in a AQL-based way.
		/// </summary>
		/// <param name="flagChar">Option flag character (e.g. L for L=MYLOCATION).</param>
		/// <param name="argument">Data type of this option.</param>
		/// <param name="exclusiveOption">Indicates whether or not this option implies a coordinate
		/// or similar item, which is "exclusive".
		/// Default value is false.
		/// </param>
		public OptionDefinition(char flagChar, ArgumentDefinitionBase argument, bool exclusiveOption = false)
		{
			// Upper-cased so collection lookups, which upper-case the key, find it regardless of
			// input case.
			FlagChar = char.ToUpperInvariant(flagChar);
			IsExclusive = exclusiveOption;
			this._argument = argument;
			IsUsed = false;
		}

		#endregion 

		#region Methods

		/// <summary>
		/// Add a compile time option replacement value.
		/// </summary>
		/// <param name="theValue">Compile time constant value such as "true" (no quotes added).</param>
		/// <param name="theReplacement">Compile time constant option such as "PARKTRAY" (no quotes).</param>
		/// <returns>true if successful, false if value already exists.</returns>
		internal bool TryAddReplacementValue(string theValue, string theReplacement)
		{
			// Created lazily, so ContainsReplacementValues stays false until the first replacement
			// is added.
			if (_replacementValues == null)
				_replacementValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			// The first mapping wins; a duplicate, in any letter case, is rejected rather than
			// overwritten.
			if (_replacementValues.ContainsKey(theValue))
				return false;

			_replacementValues.Add(theValue, theReplacement);
			return true;
		}

		/// <summary>
		/// Gets the compile time value option replacement (if supported by the user API.)
		/// </summary>
		/// <param name="theValue">Value to replace (== true) / no quotes added.</param>
		/// <returns>Option replacement (== PARKTRAY) / no quotes added.</returns>
		public string GetReplacementValue(string theValue)
		{
			// With no replacements defined the value passes through unchanged.
			if (_replacementValues == null)
				return theValue;

			string result;
			// Values without a mapping pass through unchanged, so only listed values are replaced.
			if (!_replacementValues.TryGetValue(theValue, out result))
				return theValue;
			return result;
		}
		#endregion
	}
}
