/*
 * Builds expression trees that map an enum value to its name, so a query can order by the name
 * instead of the numeric value. The trees use nested conditional expressions rather than a
 * ToString call. The public EnumNameSort overloads attach these trees to a caller's selector
 * through PredicateExpression.Bind, one overload for plain enum properties and one for nullable
 * ones.
 */
using System;
using System.Linq.Expressions;
using System.Globalization;

namespace Solrato.Platform20.DAL.Data.Service.Predicate
{
    /// <summary>
    /// Contains special sorts
    /// </summary>
    static class QueryableExtensions
    {
        /// <summary>
        /// Helper method for enum sorting by name on a single table
        /// </summary>
        private static Expression<Func<TEnum, String>> EnumNameSort<TEnum>()
            where TEnum : struct
        {
            ParameterExpression parameter = Expression.Parameter(typeof(TEnum));

            return Expression.Lambda<Func<TEnum, String>>(
                BuildEnumSwitchExpression<TEnum>(parameter),
                parameter
                );
        }

        private static Expression BuildEnumSwitchExpression<TEnum>(Expression parameterExpression)
            where TEnum : struct
        {
            // The empty string is the result for a value that matches no defined member.
            Expression switchExpression = Expression.Constant(String.Empty, typeof(String));

            // Each pass wraps the previous tree, so the last value from GetValues is tested first.
            // For an enum with A = 0 and B = 1, the result is x == 1 ? "B" : (x == 0 ? "A" : "").
            foreach (TEnum enumValue in Enum.GetValues(typeof(TEnum)))
            {
                // Both sides are compared as Int32, so every underlying value must fit in Int32
                // for Convert.ToInt32 to succeed.
                switchExpression = Expression.Condition(
                    Expression.Equal(Expression.Convert(parameterExpression, typeof(Int32)), Expression.Constant(Convert.ToInt32(enumValue, NumberFormatInfo.InvariantInfo))),
                    Expression.Constant(enumValue.ToString(), typeof(String)),
                    switchExpression
                    );
            }

            return switchExpression;
        }

        private static Expression<Func<TEnum?, String>> NullableEnumNameSort<TEnum>()
            where TEnum : struct
        {
            ParameterExpression parameter = Expression.Parameter(typeof(TEnum?));

            // The switch reads Value, which is only safe because the HasValue test below guards
            // it.
            Expression switchExpression = BuildEnumSwitchExpression<TEnum>(
                    Expression.Property(parameter, "Value")
                    );

            // A null maps to the empty string, the same result as an undefined value, so nulls
            // sort together with unknown values.
            switchExpression = Expression.Condition(
                Expression.Property(parameter, "HasValue"),
                switchExpression,
                Expression.Constant(String.Empty, typeof(String))
                );


            return Expression.Lambda<Func<TEnum?, String>>(
                switchExpression, parameter
                );
        }

        /// <summary>
        /// OrderBy enum names
        /// </summary>
        public static Expression<Func<TOuter, String>> EnumNameSort<TOuter, TEnum>(Expression<Func<TOuter, TEnum?>> inner)
            where TEnum : struct
        {
            // Bind joins the name lambda onto the caller's selector, giving a single
            // TOuter-to-string selector to order by.
            return PredicateExpression.Bind(
                NullableEnumNameSort<TEnum>(), inner
                );
        }

        /// <summary>
        /// OrderBy enum names
        /// </summary>
        public static Expression<Func<TOuter, String>> EnumNameSort<TOuter, TEnum>(Expression<Func<TOuter, TEnum>> inner)
            where TEnum : struct
        {
            // Same composition for a non-nullable enum property, which has no HasValue guard.
            return PredicateExpression.Bind(
                EnumNameSort<TEnum>(), inner
                );
        }
    }
}
