using System;

namespace Solrato.Platform20.Common.Patterns.Values
{
	/// <summary>
	/// Forwards calls to the given repo object, which holds some kind of mutable shared state.
	/// </summary>
	/// <typeparam name="TValue">The value to get or set.</typeparam>
	/// <typeparam name="TRepo">The repository to interact with.</typeparam>
	public sealed class RepositoryValue<TValue, TRepo> : IValue<TValue>
		where TRepo : class
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="repo">The repository to interact with.</param>
		/// <param name="getter">The getter method to invoke on the repository.</param>
		/// <param name="setter">The setter method to invoke on the repository.</param>
		public RepositoryValue(TRepo repo, Func<TRepo, TValue> getter, Action<TRepo, TValue> setter)
		{
			Repo   = repo   ?? throw new ArgumentNullException(nameof(repo));
			Getter = getter ?? throw new ArgumentNullException(nameof(getter));
			Setter = setter ?? throw new ArgumentNullException(nameof(setter));
		}

		private TRepo Repo { get; }
		private Func<TRepo, TValue> Getter { get; }
		private Action<TRepo, TValue> Setter { get; }

		/// <summary>
		/// Each read calls the getter again, so changes that other code makes to the repository
		/// show up immediately.
		/// </summary>
		public TValue GetValue() => Getter(Repo);
		/// <summary>
		/// This returns the value that was passed in, not the value read back from the repository.
		/// If the setter clamps or rejects the value, a ChangeListeningValue wrapped around this
		/// will not notice.
		/// </summary>
		public TValue SetValue(TValue newValue)
		{
			Setter(Repo, newValue);
			return newValue;
		}
	}

	/// <summary>
	/// Static utility methods for creating RepositoryValue objects. This is necessary because C# does not have constructor type inference.
	/// </summary>
	public static class RepositoryValue
	{
		/// <summary>
		/// Creates a RepositoryValue object, inferring the generic types TValue and TRepo.
		/// </summary>
		/// <typeparam name="TValue">The value to get or set.</typeparam>
		/// <typeparam name="TRepo">The repository to interact with.</typeparam>
		/// <param name="repo">The repository to interact with.</param>
		/// <param name="getter">The getter method to invoke on the repository.</param>
		/// <param name="setter">The setter method to invoke on the repository.</param>
		public static RepositoryValue<TValue, TRepo> Create<TValue, TRepo>(TRepo repo, Func<TRepo, TValue> getter, Action<TRepo, TValue> setter)
			where TRepo : class
			=> new RepositoryValue<TValue, TRepo>(repo, getter, setter);
	}
}
