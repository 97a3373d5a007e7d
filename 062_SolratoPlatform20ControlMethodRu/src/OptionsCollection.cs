using System.Collections;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun
{
	/// <summary>
	/// Maintains a list of <see cref="Option"/>.
	/// 
	/// This class similates an indexed set but without null entries.
	/// 
	/// This means that usere can get(option.flagChar), add(option)
	/// and set(option.flagchar, differentOption) and iterate over all
	/// the options.
	/// </summary>
	class OptionsCollection : IEnumerable<Option>
	{
		#region Methods

		/// <summary>
		/// Keyed by FlagChar, which Option already stores upper-cased, so a repeated flag in any
		/// case replaces the earlier option.
		/// </summary>
		public void AddOrReplace(Option theOption)
		{
			this._options[theOption.FlagChar] = theOption;
		}

		public bool TryGet(char flagCharacter, out Option returnedOption)
		{
			flagCharacter = char.ToUpperInvariant(flagCharacter);
			return _options.TryGetValue(flagCharacter, out returnedOption);
		}

		public bool Contains(char flagCharacter)
		{
			flagCharacter = char.ToUpperInvariant(flagCharacter);
			return _options.ContainsKey(flagCharacter);
		}

		public IEnumerator<Option> GetEnumerator()
		{
			// Dictionary value order is not guaranteed to match the order options were added.
			return _options.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _options.Values.GetEnumerator();
		}
		#endregion

		#region Private members
		protected Dictionary<char, Option> _options = new Dictionary<char, Option>();
		#endregion
	}
}
