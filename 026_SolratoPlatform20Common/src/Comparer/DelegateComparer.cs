/*
 * Makes two values equal when their selected identities are equal by object.Equals, and hashes
 * only that identity, so values that are equal also hash alike.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Comparer
{
	class DelegateComparer<T, TIdentity> : IEqualityComparer<T>
	{

		readonly Func<T, TIdentity> identitySelector;

		public DelegateComparer(Func<T, TIdentity> identitySelector)
		{
			this.identitySelector = identitySelector;
		}

		public bool Equals(T x, T y)
		{
			return object.Equals(this.identitySelector(x), this.identitySelector(y));
		}

		public int GetHashCode(T obj)
		{
			return this.identitySelector(obj).GetHashCode();
		}
	}

}
