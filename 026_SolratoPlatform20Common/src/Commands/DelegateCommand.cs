/*
 * Builds ICommand implementations from delegates on top of DelegateCommandBase: the generic form
 * casts the object parameter to T before calling its delegates, and the non-generic form ignores
 * the parameter. When no canExecute delegate is given, one that always returns true is supplied.
 */
using System;

namespace Solrato.Platform20.Common.Commands
{
    public class DelegateCommand<T> : DelegateCommandBase
    {
        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, o => true) { }

        /// <summary>
        /// The lambdas passed to the base only capture the delegates, so the null checks below
        /// still run before either can be called.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod) : base(o => executeMethod((T)o), o => canExecuteMethod((T)o))
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));

            if (canExecuteMethod == null)
                throw new ArgumentNullException(nameof(canExecuteMethod));

            // T must be a reference type or a Nullable<>; any other value type makes the
            // constructor throw InvalidCastException, since a null parameter could not be cast to
            // it.
            Type genericTypeDefinition = typeof(T);

            // this is for if the type T is nullable. Since nullable is NOT in
            // fact a reference type, but a viewstruct
            if (!genericTypeDefinition.IsValueType)
                return;

            // Passes only when T's generic definition is Nullable<> itself, as for int?.
            if (genericTypeDefinition.IsGenericType && typeof(Nullable<>).IsAssignableFrom(genericTypeDefinition.GetGenericTypeDefinition()))
                return;

            throw new InvalidCastException();
        }

        public bool CanExecute(T parameter)
        {
            return base.CanExecute(parameter);
        }

        public void Execute(T parameter)
        {
            base.Execute(parameter);
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
		public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
		{
		}

		public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod) : base(o => executeMethod(), o => canExecuteMethod())
		{
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));

            if (canExecuteMethod == null)
                throw new ArgumentNullException(nameof(canExecuteMethod));
        }

		/// <summary>
		/// Both parameterless forms pass null, which the wrapped delegates never see.
		/// </summary>
		public void Execute()
		{
			Execute(null);
		}

		public bool CanExecute()
		{
			return CanExecute(null);
		}
    }
}
