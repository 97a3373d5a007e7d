/*
 * Registers option definitions by flag character and finds them again. Add stores each definition
 * in a dictionary keyed by its uppercased flag for lookup, and in a list that keeps insertion
 * order for Count and enumeration. It also appends the flag to AllOptionCharacters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.ArgumentDefinitions;

namespace Solrato.Platform20.Control.MethodRun
{
	/// <summary>
	/// Maintains a list of the option definitions.
	/// </summary>
	internal class OptionDefinitionsCollection : IEnumerable<OptionDefinition>
	{
		public int Count
		{
			get { return OrderedList.Count; }
		}
		
		/// <summary>
		/// All option flag characters that are used by option definitions.
		/// </summary>
		public string AllOptionCharacters { get; private set; } = "";

		/// <summary>
		/// List of command option definitions keyed by flag char.
		/// </summary>
		protected Dictionary<char, OptionDefinition> Options = new Dictionary<char, OptionDefinition>();
		/// <summary>
		/// Holds definitions in the order they were added; Count and both enumerators read this
		/// list rather than Options, so iteration follows the order of registration.
		/// </summary>
		protected List<OptionDefinition> OrderedList = new List<OptionDefinition>();

		public void Add(OptionDefinition theOption)
		{
			AllOptionCharacters = AllOptionCharacters + char.ToUpperInvariant(theOption.FlagChar);
			// A second definition with the same flag makes Dictionary.Add throw ArgumentException,
			// so OrderedList never receives it.
			Options.Add(theOption.FlagChar, theOption);
			OrderedList.Add(theOption);
		}

		#region Methods

		public void Add(char flagCharacter, ArgumentDefinitionBase optionArgument)
		{
			// The new definition is not exclusive, because that constructor parameter defaults to
			// false.
			Add(new OptionDefinition(flagCharacter, optionArgument));
		}

		public bool TryGet(char flagCharacter, out OptionDefinition returnedOption)
		{
			// OptionDefinition stores its flag uppercased, so uppercasing here lets 'l' find a
			// definition added as 'L'.
			flagCharacter = char.ToUpperInvariant(flagCharacter);
			return Options.TryGetValue(flagCharacter, out returnedOption);
		}

		public bool Contains(char flagCharacter)
		{
			flagCharacter = char.ToUpperInvariant(flagCharacter);
			return Options.ContainsKey(flagCharacter);
		}

		public IEnumerator<OptionDefinition> GetEnumerator()
		{
			return OrderedList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return OrderedList.GetEnumerator();
		}
		#endregion
	}
}
