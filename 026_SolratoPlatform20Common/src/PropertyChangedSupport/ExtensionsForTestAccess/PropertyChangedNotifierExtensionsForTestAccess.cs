/*
 * Exposes PropertyChangedNotifier.OnPropertyChanged to test code under a separate name. It passes
 * the property expression and action through and returns the handle for that subscription.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Solrato.Platform20.Common.ExtensionMethods;

namespace Solrato.Platform20.Common.PropertyChangedSupport.ExtensionsForTestAccess
{
    public static class PropertyChangedNotifierExtensionsForTestAccess
    {
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static PropertyChangeHandle OnPropertyChangedForTest<T>(this PropertyChangedNotifier propertyChangedNotifier,
            Expression<Func<T>> propertyExpression, Action action)
        {
            return propertyChangedNotifier.OnPropertyChanged(propertyExpression, action);
        }

    }
}
