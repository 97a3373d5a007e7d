using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.ExtensionMethods
{
    internal static class PropertyChangedNotifierExtensions
    {
        /// <summary>
        /// Runs action each time the notifier raises a change of the property named by the
        /// expression; StopListening on the returned handle ends it.
        /// </summary>
        internal static PropertyChangeHandle OnPropertyChanged<T>(this PropertyChangedNotifier notifier, Expression<Func<T>> propertyExpression, Action action)
        {
            var propertyName = MemberExpressionSupport.ExtractPropertyName(propertyExpression);
            PropertyChangedEventHandler handler = (sender, args) =>
            {
                if (string.IsNullOrEmpty(args.PropertyName) || args.PropertyName == propertyName)
                {
                    action();
                }
            };
            notifier.PropertyChanged += handler;
            return new PropertyChangeHandle(notifier, handler);
        }
    }
}
