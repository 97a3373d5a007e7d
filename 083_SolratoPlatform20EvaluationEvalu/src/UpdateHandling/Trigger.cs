/*
 * Value-type key for an update, compared by an exact, case-sensitive ordinal match of its string.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling
{
	public struct Trigger : IEquatable<Trigger>
	{
		private readonly string _key;

		public Trigger(string key)
		{
			_key = key;
		}

		public override bool Equals(object obj)
		{
			return obj is Trigger trigger && Equals(trigger);
		}

		public bool Equals(Trigger other)
		{
			// "A" and "a" are different triggers. A default Trigger has a null key, and calling
			// Equals on it throws NullReferenceException.
			return _key.Equals(other._key, StringComparison.Ordinal);
		}

		public override int GetHashCode()
		{
			return EqualityComparer<string>.Default.GetHashCode(_key);
		}

		public static bool operator ==(Trigger a, Trigger b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Trigger a, Trigger b)
		{
			return !a.Equals(b);
		}

		public override string ToString() => _key;
	}
}
