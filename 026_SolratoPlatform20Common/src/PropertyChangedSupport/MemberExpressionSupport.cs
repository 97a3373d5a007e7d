/*
 * Pulls information out of lambda expressions such as () => Name or () => owner.Name.
 * ExtractPropertyName returns the name of the accessed property, and ExtractPropertyObject returns
 * the object that owns it as a PropertyChangedNotifier. Both require the lambda body to be a
 * member access and throw ArgumentException otherwise. ExtractPropertyObject reads the owner from
 * the expression tree in one of two ways. A ConstantExpression directly under the access is the
 * owner itself. One level deeper, the owner is stored in a field or property of the constant, and
 * reflection finds it through GetFieldInfo.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Reflection;

namespace Solrato.Platform20.Common.PropertyChangedSupport
{
    /// <summary>
    /// Class that supports extraction of information from member expressions.
    /// </summary>
    internal static class MemberExpressionSupport
    {
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        internal static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException(nameof(propertyExpression));
            }

            // A body such as a method call or a conversion is not a MemberExpression and is
            // rejected here. A conversion appears, for example, when a value-type property is read
            // through Func<object>.
            if (!(propertyExpression.Body is MemberExpression memberExpression))
            {
                throw new ArgumentException("The expression is not a member access expression.", nameof(propertyExpression));
            }

            // Fields also produce MemberExpressions, but the as-cast turns them into null, so only
            // properties get past this point.
            var property = memberExpression.Member as PropertyInfo;
            if (property == null)
            {
                throw new ArgumentException("The member access expression does not access a property.", nameof(propertyExpression));
            }

            // The true argument also returns a non-public getter, so a property with a private
            // getter still passes; only static properties are rejected.
            var getMethod = property.GetGetMethod(true);
            if (getMethod.IsStatic)
            {
                throw new ArgumentException("The referenced property is a static property.", nameof(propertyExpression));
            }

            // Only the last member name is returned. Example: () => Name and () => a.Name both
            // yield "Name".
            return memberExpression.Member.Name;
        }

        internal static PropertyChangedNotifier ExtractPropertyObject<T>(Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException(nameof(propertyExpression));
            }

            var lambdaBodymemberExpression = propertyExpression.Body as MemberExpression;
            if (lambdaBodymemberExpression == null)
            {
                throw new ArgumentException("The expression is not a member access expression.", nameof(propertyExpression));
            }

            // If member expression is directly a constant expression (format () => MyProperty), MyProperty is a class property in the class implementing IPropertyChanged and we return the 
            // IPropertyChanged object that calls the Notify method.
            var constantExpression = lambdaBodymemberExpression.Expression as ConstantExpression;
            // In () => MyProperty written inside the owner, the tree holds the owner instance as a
            // ConstantExpression, so its Value is the object itself.
            if (constantExpression != null)
            {
                if (!(constantExpression.Value is PropertyChangedNotifier constantPropertyChangedNotifier))
                {
                    throw new ArgumentException("The 'this' class instance of the member access expression on format '() => MyProperty' cannot be casted to a PropertyChangedNotifier object.", nameof(propertyExpression));
                }

                return constantPropertyChangedNotifier;
            }

            // Otherwise the property must sit on exactly one more member access, as in () =>
            // myObject.MyProperty. Deeper chains such as a.b.MyProperty fail at the next check
            // because a.b is not on a constant.
            var memberExpression = lambdaBodymemberExpression.Expression as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("The expression is not a member access expression.", nameof(propertyExpression));
            }

            // If member expression is a constant expression, it must follow format () => myObject.MyProperty
            constantExpression = memberExpression.Expression as ConstantExpression;
            if (constantExpression == null)
            {
                throw new ArgumentException("The expression does not follow the format '() => myObject.MyProperty', i.e 'myObject' is not a ConstantExpression.", nameof(propertyExpression));
            }

            // myObject is a field of the constant. It is either a field of the owner or, for a
            // captured local, a field of the closure object, and it is looked up on the runtime
            // type and its base types.
            var fieldInfo = GetFieldInfo(constantExpression.Value.GetType(), memberExpression);
            if (fieldInfo != null)
            {
                // The explicit cast throws InvalidCastException when the field holds something
                // other than a PropertyChangedNotifier; a null field gives null.
                return (PropertyChangedNotifier)fieldInfo.GetValue(constantExpression.Value);
            }

            // No field info extracted, profile object may have been injected, try property info instead
            var propInfo = constantExpression.Value.GetType().GetProperty(memberExpression.Member.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (propInfo != null)
            {
                return (PropertyChangedNotifier)propInfo.GetValue(constantExpression.Value);
            }

            throw new ArgumentException("Could not extract the object of the member access expression.", nameof(propertyExpression));
        }

        /// <summary>
        /// Type.GetField with NonPublic does not return private fields declared on base classes.
        /// The lookup therefore climbs BaseType until it finds a match, or returns null once the
        /// chain ends above object.
        /// </summary>
        private static FieldInfo GetFieldInfo(Type type, MemberExpression memberExpression)
        {
            if (type == null)
            {
                return null;
            }

            var field = type.GetField(memberExpression.Member.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            // Check if our type actually has the required field
            return field ?? GetFieldInfo(type.BaseType, memberExpression);
        }
    }
}
