/*
 * General helpers used across the platform: dictionary lookup with a fallback, WPF tree searches,
 * disposable composition, enum reflection, exception message flattening, null-tolerant object and
 * collection helpers, resource lookup, SecureString conversion and TimeSpan clamping. The tree
 * helpers build on one another: TryFindParent climbs through GetParentObject, FindChild and
 * FindChildren descend through GetChildObjects, and TryFindFromPoint hit-tests before handing off
 * to TryFindParent. IsNull underlies most of the null helpers as well as ForEach and
 * IsNullOrEmpty, while DisposeTogetherWith and AsToggleable return the Disposal wrapper types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.Disposal;

namespace Solrato.Platform20.Common.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// TryGetValue is the only lookup, so a missing key yields defaultValue; e.g. for a
        /// dictionary holding only "a" → 1, asking for "b" with default 0 returns 0.
        /// </summary>
        public static TValue GetOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue) =>
            dictionary.TryGetValue(key, out var value) ? value : defaultValue;
    }

    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Uses the visual tree only and returns null when the root is passed without finding a T.
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject dependencyObject)
            where T : class
        {
            DependencyObject result = dependencyObject;

            do
            {
                // The do-while moves to the parent before the first test, so the starting object
                // is never returned even when it is itself a T.
                result = VisualTreeHelper.GetParent(result);
            } while (result != null && !(result is T));

            return result as T;
        }

        /// <summary>
        /// Recursive climb through GetParentObject, which mixes content, logical and visual
        /// parents; the child itself is skipped and null comes back once no parent is left.
        /// </summary>
        public static T TryFindParent<T>(this DependencyObject child)
            where T : DependencyObject
        {
            DependencyObject parentObject = child.GetParentObject();

            if (parentObject == null)
            {
                return null;
            }

            if (parentObject is T parent)
            {
                return parent;
            }

            return TryFindParent<T>(parentObject);
        }

        /// <summary>
        /// Order of preference: a ContentElement gives its content parent, else its logical parent
        /// when it is a FrameworkContentElement; a FrameworkElement gives its logical Parent;
        /// anything else, or a FrameworkElement without one, gives its visual parent.
        /// </summary>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }

            if (child is ContentElement contentElement)
            {
                var result = ContentOperations.GetParent(contentElement);

                if (result != null)
                {
                    return result;
                }

                // A ContentElement returns here and never reaches VisualTreeHelper below, which
                // accepts only visual objects.
                return (contentElement as FrameworkContentElement)?.Parent;
            }

            if (child is FrameworkElement frameworkElement)
            {
                var frameworkElementParent = frameworkElement.Parent;

                if (frameworkElementParent != null)
                {
                    return frameworkElementParent;
                }
            }

            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// Lazy depth-first pre-order: each matching child is yielded before its descendants, and
        /// the search continues below a match, so nested T instances are all returned.
        /// </summary>
        public static IEnumerable<T> FindChildren<T>(this DependencyObject source)
            where T : DependencyObject
        {
            if (source != null)
            {
                var childObjects = source.GetChildObjects();

                foreach (DependencyObject child in childObjects)
                {
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // Recursion runs whether or not the child matched, so matches inside
                    // non-matching containers are found too; each tree level adds one nested
                    // iterator.
                    foreach (var other in FindChildren<T>(child))
                    {
                        yield return other;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first and eager: a child's whole subtree is searched before its next sibling, and
        /// the first match in that order is returned.
        /// </summary>
        public static T FindChild<T>(this DependencyObject source)
            where T : DependencyObject
        {
            if (source != null)
            {
                foreach (DependencyObject child in source.GetChildObjects())
                {
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }

                    var item = FindChild<T>(child);

                    if (item != null)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// An element with a logical tree (ContentElement or FrameworkElement) reports its logical
        /// children, so visual parts built from a template under it are not reached; any other
        /// object reports its visual children.
        /// </summary>
        public static IEnumerable<DependencyObject> GetChildObjects(this DependencyObject parent)
        {
            if (parent == null)
            {
                yield break;
            }

            if (parent is ContentElement || parent is FrameworkElement)
            {
                // LogicalTreeHelper.GetChildren can yield plain objects such as text, hence the
                // DependencyObject check.
                foreach (object child in LogicalTreeHelper.GetChildren(parent))
                {
                    if (child is DependencyObject childDependencyObject)
                    {
                        yield return childDependencyObject;
                    }
                }
            }
            else
            {
                var childrenCount = VisualTreeHelper.GetChildrenCount(parent);

                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Tries to find the first element in the tree <paramref name="reference"/> at the <paramref name="point"/> ignoring the element himself.
        /// </summary>
        public static T TryFindFromPoint<T>(UIElement reference, Point point)
            where T : DependencyObject
        {
            // InputHitTest takes the point in reference's coordinates and may return null when
            // nothing is hit; a hit that is already a T is returned, otherwise its parents are
            // searched.
            DependencyObject element = reference.InputHitTest(point) as DependencyObject;

            if (element == null)
            {
                return null;
            }

            if (element is T)
            {
                return (T)element;
            }

            return element.TryFindParent<T>();
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>
        /// The receiver is disposed first, then other; an exception from either is collected and
        /// the other is still disposed, as AggregateDisposable does.
        /// </summary>
        public static IDisposable DisposeTogetherWith(this IDisposable disposable, IDisposable other)
        {
            return new AggregateDisposable(new[] { disposable, other });
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "We want to swallow all possible exceptions.")]
        public static void DisposeAndIgnoreErrors(this IDisposable disposable)
        {
            try
            {
                // The null-conditional call lets a null receiver pass without error.
                disposable?.Dispose();
            }
            catch
            {
                // Ignore.
            }
        }

        public static ToggleDisposable<TDisposable> AsToggleable<TDisposable>(this TDisposable disposable, bool willDispose) where
            TDisposable : class, IDisposable
        {
            return new ToggleDisposable<TDisposable>(disposable, willDispose);
        }

        /// <summary>
        /// Runs Dispose on a thread-pool thread; passing false keeps the continuation off the
        /// caller's context, and an exception from Dispose surfaces when the returned task is
        /// awaited.
        /// </summary>
        public static async Task DisposeAsync(this IDisposable disposable, bool continueOnCapturedContext)
        {
            await Task.Run(disposable.Dispose).ConfigureAwait(continueOnCapturedContext);
        }
    }

    public static class EnumExtensions
    {
        public static IEnumerable<T> GetValues<T>() where T : Enum
        {
            // Enum.GetValues returns an array typed as the enum itself, which lets the cast to T[]
            // succeed.
            return (T[])Enum.GetValues(typeof(T));
        }

        public static T Parse<T>(string str) where T : Enum
        {
            // Matching ignores case; an unknown name throws ArgumentException.
            return (T)Enum.Parse(typeof(T), str, true);
        }

        /// <summary>
        /// Falls back to ToString when no DescriptionAttribute is found, which includes undefined
        /// values and combined flags because GetEnumAttributes returns null for them.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var descriptionAttribute = value.GetAttribute<DescriptionAttribute>();
            return (descriptionAttribute != null) ? descriptionAttribute.Description : value.ToString();
        }

        public static TAttributeType GetAttribute<TAttributeType>(this Enum enumValue) where TAttributeType : Attribute
        {
            return (TAttributeType)GetEnumAttribute(enumValue, typeof(TAttributeType));
        }

        public static Attribute GetEnumAttribute(Enum enumValue, Type attributeType)
        {
            var attributes = GetEnumAttributes(enumValue, attributeType);
            return (attributes == null || attributes.Length == 0) ? null : attributes[0];
        }

        public static Attribute[] GetEnumAttributes(Enum enumValue, Type attributeType)
        {
            // IsDefined guards GetField: an undefined value's ToString is a number or a
            // comma-joined list of names, neither of which names a field.
            return Enum.IsDefined(enumValue.GetType(), enumValue) ? enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttributes(attributeType, true) as Attribute[] : null;
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>
        /// This will go deep into the Exception hierarchy and combine the error messages of the inner most Exception to the given Exception.
        /// </summary>
        public static string GetMessageIncludingInnerExceptionMessages(this Exception exception)
        {
            // Example: outer "A" wrapping "B" wrapping "C" gives A, B and C on separate lines,
            // outermost first; only the InnerException chain is followed.
            var message = exception.Message;

            for (var innerException = exception.InnerException; innerException != null; innerException = innerException.InnerException)
            {
                message += Environment.NewLine + innerException.Message;
            }

            return message;
        }

        public static string GetAggregatedExceptionMessage(this ReflectionTypeLoadException ex)
        {
            var messages = new List<string> { ex.Message };

            // LoaderExceptions can contain null entries, so those are skipped.
            messages.AddRange(ex.LoaderExceptions.Where(loaderException => loaderException != null).Select(loaderException => loaderException.Message));

            return string.Join(Environment.NewLine, messages.ToArray());
        }

        public static string GetAggregatedExceptionMessage(this AggregateException ex)
        {
            var messages = new List<string> { ex.Message };

            // Only the direct InnerExceptions are listed; a nested AggregateException contributes
            // its own message, not those of its children.
            messages.AddRange(ex.InnerExceptions.Select(loaderException => loaderException.Message));

            return string.Join(Environment.NewLine, messages.ToArray());
        }
    }

    public static class IEnumerableExtensions
    {
        public static bool IsNullOrEmpty<T>(this ISet<T> source)
        {
            // IsNull doesn't throw on a null receiver, so a null set counts as empty and returns
            // true.
            return source.IsNull() || !source.Any();
        }

        public static ISet<T> AddRange<T>(this ISet<T> source, IEnumerable<T> items)
        {
            // Returns the same set for chaining, and ISet.Add drops duplicates; a null items
            // sequence makes ForEach return null without adding anything.
            items.ForEach(item => source.Add(item));
            return source;
        }

        public static string AggregateSafe(this IEnumerable<string> source)
        {
            // An array input is used as is, avoiding a second enumeration; e.g. "a" and "b" give
            // "a, b", and an empty sequence gives an empty string.
            var collection = source as string[] ?? source.ToArray();

            var aggregate = string.Empty;
            if (collection.Any())
                aggregate = string.Join(", ", collection);
            return aggregate;
        }

        [DebuggerStepThrough]
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source.IsNull())
            {
                return null;
            }

            foreach (var item in source)
            {
                action(item);
            }

            return source;
        }

        [DebuggerStepThrough]
        public static void ForEach<T>(this System.Collections.ICollection source, Action<T> action)
        {
            if (source.IsNull())
            {
                return;
            }

            foreach (var item in source)
            {
                action((T)item);
            }
        }

        /// <summary>
        /// Zero-based position of the first element equal to value under the default equality
        /// comparer, or -1; e.g. for 5, 7, 7, searching 7 returns 1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, T value)
        {
            int index = 0;
            var comparer = EqualityComparer<T>.Default;

            foreach (var item in source)
            {
                if (comparer.Equals(item, value))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// Returns distinct elements from a sequence by using the default equality comparer to compare values which <paramref name="identitySelector"/> function returns.
        /// </summary>
        /// <typeparam name="T">Type of the source sequence.</typeparam>
        /// <typeparam name="TIdentity">Type of the selected value.</typeparam>
        /// <param name="source">The sequence to remove duplicate elements from.</param>
        /// <param name="identitySelector">Function that returns the value that will be used to compare.</param>
        /// <returns>Distinct elements from a sequence.</returns>
        public static IEnumerable<T> DistinctBy<T, TIdentity>(this IEnumerable<T> source, Func<T, TIdentity> identitySelector)
        {
            var identityComparer = By(identitySelector);

            return source.Distinct(identityComparer);
        }

        public static IEqualityComparer<TSource> By<TSource, TIdentity>(Func<TSource, TIdentity> identitySelector)
        {
            return new DelegateComparer<TSource, TIdentity>(identitySelector);
        }
    }

    public static class ObjectExtensions
    {
        public static bool IsNotNull<T>(this T value)
        {
            return !value.IsNull();
        }

        public static void IfNotNull<T>(this T value, Action action)
        {
            if (value.IsNotNull())
            {
                action();
            }
        }

        public static void IfNotNull<T>(this T value, Action<T> action)
        {
            if (value.IsNotNull())
            {
                action(value);
            }
        }

        public static TOut IfNotNull<T, TOut>(this T value, Func<T, TOut> fn)
        {
            // Unlike the other IfNotNull overloads, this compares with default(T), so for a value
            // type the default value, e.g. 0 for int, also skips fn and returns default(TOut).
            if (EqualityComparer<T>.Default.Equals(value, default(T)))
            {
                return default(TOut);
            }

            return fn(value);
        }

        public static void IfNull<T>(this T value, Action action)
        {
            if (value.IsNull())
            {
                action();
            }
        }

        public static void IfNull<T>(this T value, Action<T> action)
        {
            if (value.IsNull())
            {
                action(value);
            }
        }

        /// <summary>
        /// Disposes only when the runtime value implements IDisposable; anything else, including
        /// null, is ignored.
        /// </summary>
        public static void TryDispose<T>(this T value)
        {
            (value as IDisposable).IfNotNull(v => v.Dispose());
        }

        public static bool IsNull<T>(this T value)
        {
            // For an unconstrained T, == null is false for any non-nullable value type, while a
            // Nullable<T> without a value compares as null.
            return value == null;
        }

        /// <summary>
        /// Returns the value when it is not null, so it can be used in an assignment; the default
        /// message is the calling member's name, filled in through CallerMemberName and passed to
        /// ArgumentNullException.
        /// </summary>
        public static T Guard<T>(this T value, [CallerMemberName]string message = null)
        {
            if (value.IsNull())
            {
                throw new ArgumentNullException(message);
            }

            return value;
        }

        /// <summary>
        /// The predicate decides validity; a false result throws ArgumentOutOfRangeException built
        /// from message through its one-argument constructor.
        /// </summary>
        public static T Guard<T>(this T value, Func<T, bool> func, string message)
        {
            if (!func(value))
            {
                throw new ArgumentOutOfRangeException(message);
            }

            return value;
        }
    }

    /// <summary>
    /// Extension methods for dealing with resources in
    /// </summary>
    public static class ResourceExtensions
    {
        /// <summary>
        /// Normal resource usage using x:Static is done at Xaml compilation time
        /// which means that trying to map to a dynamic resource cannot be done nicely, this
        /// provides a helper method to provide a readable way to refer to dynamic resources.
        /// </summary>
        /// <typeparam name="T">The type to convert the resource to</typeparam>
        /// <param name="resource">The resource itself</param>
        /// <param name="name">The name of the resource</param>
        /// <returns>The resource as the relevant type</returns>
        public static T GetResource<T>(this T resource, string name)
        {
            // The name is resolved against the current application's resources; when it isn't
            // found TryFindResource returns null, which casts to null for a reference type and
            // throws for a non-nullable value type.
            return (T)Application.Current.TryFindResource(name);
        }
    }

    /// <summary>
    /// Extension methods for dealing with string handling
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// This method provides conversion to a secure string
        /// </summary>
        /// <param name="str">The string to convert</param>
        /// <returns>A converted secure string</returns>
        public static SecureString AsSecureString(this string str)
        {
            // Copies the string one char at a time into a new SecureString that is still writable;
            // the caller owns the result, which is IDisposable, and a null str throws at the
            // foreach.
            var result = new SecureString();
            foreach (var item in str)
            {
                result.AppendChar(item);
            }

            return result;
        }
    }

    /// <summary>
    /// TimeSpanExtension methods.
    /// </summary>
    public sealed class TimeSpanExtensions
    {
        public static TimeSpan Min(TimeSpan a, TimeSpan b)
        {
            return a < b ? a : b;
        }

        public static TimeSpan Max(TimeSpan a, TimeSpan b)
        {
            return a > b ? a : b;
        }

        public static TimeSpan Clamp(TimeSpan value, TimeSpan min, TimeSpan max)
        {
            // Max lifts value up to min, then Min caps it at max; e.g. Clamp(5s, 1s, 3s) is 3s and
            // Clamp(0s, 1s, 3s) is 1s, and if min exceeds max the result is max.
            return Min(Max(value, min), max);
        }
    }
}
