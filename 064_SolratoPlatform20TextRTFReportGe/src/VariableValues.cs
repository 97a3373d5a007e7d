/*
 * Keeps the formatted values of report variables in a case-insensitive table keyed by name.
 * AddOrReplace renders each token with the current VariableFormat, reading numbers in the
 * evaluator's number format and writing them in the current culture, so the format must be set
 * before a value is added. Enumeration returns a copy of the values sorted by name.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public class VariableValues : System.Collections.Generic.IEnumerable<VariableValue>
	{
		VariableFormat _currentVariableFormat;
		readonly ExpressionEvaluator _expressionEvaluator;
		readonly Hashtable _formattedVariables = new Hashtable(CaseInsensitiveHashCodeProvider.DefaultInvariant, CaseInsensitiveComparer.DefaultInvariant);

		public VariableValue this[string name]
		{
			get => (VariableValue)_formattedVariables[name];
			set => _formattedVariables[name] = value;
		}

		public VariableValue this[int index]
		{
			// The int itself is used as a table key, not as a position.
			get => (VariableValue)_formattedVariables[index];
			set => _formattedVariables[index] = value;
		}

		[SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IHashCodeProvider,System.Collections.IComparer)")]
		internal VariableValues(ExpressionEvaluator useByExpressionEvaluator)
		{
			_expressionEvaluator = useByExpressionEvaluator;
			// "b" gives Best font and the default "G" number format; Clear restores the same.
			_currentVariableFormat = new VariableFormat("b");
		}

		public void Clear()
		{
			_formattedVariables.Clear();
			_currentVariableFormat = new VariableFormat("b");
		}

		public bool Contains(String name)
		{
			return _formattedVariables.ContainsKey(name);
		}

		internal void AddOrReplace(string name, Token value)
		{
			bool useFixedFont = false;
			string replacementValue = _currentVariableFormat.Format(value, _expressionEvaluator.NumberFormat, NumberFormatInfo.CurrentInfo, ref useFixedFont);
			// An existing entry under the same name, in any letter case, is replaced.
			_formattedVariables[name] = new VariableValue(name, replacementValue, useFixedFont);
		}

		internal VariableFormat CurrentVariableFormat
		{
			get => _currentVariableFormat;
			set => _currentVariableFormat = value;
		}

		internal void Rename(String fromName, String toName)
		{
			// Ordinal comparison, so a change only in letter case still goes through and renames
			// the stored value.
			if (fromName == toName)
				return;

			var value = (VariableValue)_formattedVariables[fromName];
			_formattedVariables.Remove(fromName);
			// The value object is reused, so its Name is updated to match the new key.
			value.Rename(toName);
			_formattedVariables[toName] = value;
		}

		internal void Remove(string name)
		{
			_formattedVariables.Remove(name);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			var arrayList = new ArrayList(_formattedVariables.Values);
			arrayList.Sort();
			return arrayList.GetEnumerator();
		}

		public System.Collections.Generic.IEnumerator<VariableValue> GetEnumerator()
		{
			var arrayList = new ArrayList(_formattedVariables.Values);
			arrayList.Sort();
			return arrayList.Cast<VariableValue>().GetEnumerator();
		}
	}
}
