/*
 * Builds four LINQ expression trees over an Evaluation entity. Each tree takes its value from the
 * evaluation's own EvaluationData or, when that is null, from the EvaluationDataVersion with the
 * highest VersionNumber. The first tree returns the creating user's FullName. The other three
 * reach the Version object of whichever source was chosen and read ProductName, Version1 or
 * Version2. Every method assembles its tree by hand from Expression factory calls and
 * reflection-located Enumerable overloads, and the methods share no state, so each call rebuilds
 * its tree and repeats the reflection lookups.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DEntity = Solrato.Platform20.DAL.Entity.Models;

#endregion

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    public partial class EvaluationReader
    {
        /// <summary>
        /// Both branches of the condition end in SolratoUserCreatedBy.FullName, so the null test
        /// only chooses which object supplies the user. Example: with EvaluationData null and
        /// versions numbered 1, 3 and 2, the descending sort gives 3, 2, 1, Take(1) keeps 3, and
        /// the result is the creator name of version 3. When EvaluationDataVersions is empty,
        /// FirstOrDefault yields null, and the following SolratoUserCreatedBy access is then made
        /// on that null.
        /// </summary>
        private static Expression<Func<DEntity.Evaluation, string>> GetLatestCreatedByExpression()
        {
            // The body and the Expression.Lambda call below must use this same ParameterExpression
            // instance, because a new parameter that is also named "e" would not bind to the
            // references in the body.
            ParameterExpression evaluation = Expression.Parameter(typeof(DEntity.Evaluation), "e");

            // The null test is built as EvaluationData.Equals(null) through the
            // object.Equals(object) overload and then negated. Each Single(...) filter selects one
            // Enumerable overload by name, generic arity, parameter count, return type and exact
            // parameter types, which rules out overloads with other parameter lists. Single throws
            // InvalidOperationException if a filter matches no overload or more than one. The key
            // selector d => d.VersionNumber is a nested lambda of type
            // Func<EvaluationDataVersion,int>, which matches the int passed to MakeGenericMethod
            // for OrderByDescending.
            return Expression.Lambda<Func<DEntity.Evaluation, string>>(
                        Expression.Condition(
                            Expression.Not(
                                Expression.Call(
                                    Expression.Property(evaluation, "EvaluationData"),
                                    typeof(object).GetMethod("Equals", new Type[] { typeof(object) }),
                                    new Expression[] { Expression.Constant(null)})),
                            Expression.Property(
                                Expression.Property(
                                    Expression.Property(evaluation, "EvaluationData"),
                                    "SolratoUserCreatedBy"),
                                "FullName"),
                            Expression.Property(
                                Expression.Property(
                                    Expression.Call(
                                        null,
                                        typeof(Enumerable).GetMethods().Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1 && m.ReturnType == m.GetGenericArguments()[0] && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0])})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion)),
                                        Expression.Call(
                                            null,
                                            typeof(Enumerable).GetMethods().Single(m => m.Name == "Take" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(int)})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion)),
                                            Expression.Call(
                                                null,
                                                typeof(Enumerable).GetMethods().Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1])})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion), typeof(int)),
                                                Expression.Property(evaluation, "EvaluationDataVersions"),
                                                ((Expression<Func<DEntity.EvaluationDataVersion, int>>)(d => d.VersionNumber))),
                                            Expression.Constant(1))),
                                    "SolratoUserCreatedBy"),
                                "FullName")),
                        evaluation);
        }

        /// <summary>
        /// Unlike the creator expression, this conditional yields a Version object from either
        /// branch, and ProductName is read once from the result. EvaluationData.Version and
        /// EvaluationDataVersion.Version must therefore have the same type, or Expression.Condition
        /// throws ArgumentException when this method runs. Property names are plain strings, so a
        /// renamed entity property shows up only as an ArgumentException from Expression.Property
        /// when the tree is built, not as a compile error.
        /// </summary>
        private static Expression<Func<DEntity.Evaluation, string>> GetLatestSoftwareNameExpression()
        {
            // This is the single parameter shared by the body and the returned lambda, under the
            // same rule as in the creator expression.
            ParameterExpression evaluation = Expression.Parameter(typeof(DEntity.Evaluation), "e");

            // The latest-version path here is the same as in the creator expression: sort
            // descending by VersionNumber, apply Take(1), apply FirstOrDefault, then read Version.
            // When EvaluationData is non-null, its own Version is used and that branch does not
            // read EvaluationDataVersions.
            return Expression.Lambda<Func<DEntity.Evaluation, string>>(
                Expression.Property(
                    Expression.Condition(
                        Expression.Not(
                            Expression.Call(
                                Expression.Property(evaluation, "EvaluationData"),
                                typeof(object).GetMethod("Equals", new Type[] { typeof(object) }),
                                new Expression[] { Expression.Constant(null)})),
                        Expression.Property(
                            Expression.Property(evaluation, "EvaluationData"),
                            "Version"),
                        Expression.Property(
                            Expression.Call(null, typeof(Enumerable).GetMethods().Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1 && m.ReturnType == m.GetGenericArguments()[0] && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0])})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion)),
                                Expression.Call(null,
                                    typeof(Enumerable).GetMethods().Single(m => m.Name == "Take" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(int)})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion)),
                                    Expression.Call(null,
                                        typeof(Enumerable).GetMethods().Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1])})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion), typeof(int)),
                                        Expression.Property(
                                            evaluation,
                                            "EvaluationDataVersions"),
                                        ((Expression<Func<DEntity.EvaluationDataVersion, int>>)(d => d.VersionNumber))),
                                    Expression.Constant(1))),
                            "Version")),
                    "ProductName"), evaluation);
        }


        /// <summary>
        /// This method has the same shape as the software-name expression, except that the final
        /// member is Version1 and the lambda returns int. Version1 must therefore be an int
        /// property, because Expression.Lambda rejects a body of any other type.
        /// </summary>
        private static Expression<Func<DEntity.Evaluation, int>> GetLatestSoftwareVersion1Expression()
        {
            // As in the other methods, the same instance must also be passed as the lambda's
            // parameter.
            ParameterExpression evaluation = Expression.Parameter(typeof(DEntity.Evaluation), "e");

            // Example: with EvaluationData null and versions numbered 2 and 5, the sort puts 5
            // first, Take(1) keeps it, and the result is Version.Version1 of version 5.
            return Expression.Lambda<Func<DEntity.Evaluation, int>>(
                Expression.Property(
                    Expression.Condition(
                        Expression.Not(
                            Expression.Call(
                                Expression.Property(evaluation, "EvaluationData"),
                                typeof(object).GetMethod("Equals", new Type[] { typeof(object) }),
                                new Expression[] { Expression.Constant(null)})),
                        Expression.Property(
                            Expression.Property(evaluation, "EvaluationData"),
                            "Version"),
                        Expression.Property(
                            Expression.Call(null, typeof(Enumerable).GetMethods().Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1 && m.ReturnType == m.GetGenericArguments()[0] && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0])})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion)),
                                Expression.Call(null,
                                    typeof(Enumerable).GetMethods().Single(m => m.Name == "Take" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(int)})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion)),
                                    Expression.Call(null,
                                        typeof(Enumerable).GetMethods().Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1])})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion), typeof(int)),
                                        Expression.Property(
                                            evaluation,
                                            "EvaluationDataVersions"),
                                        ((Expression<Func<DEntity.EvaluationDataVersion, int>>)(d => d.VersionNumber))),
                                    Expression.Constant(1))),
                            "Version")),
                    "Version1"), evaluation);
        }

        /// <summary>
        /// This method matches the Version1 expression step for step and differs only in reading
        /// Version2. A change to how the source is chosen has to be made in all four methods, or
        /// they will pick their values from different objects.
        /// </summary>
        private static Expression<Func<DEntity.Evaluation, int>> GetLatestSoftwareVersion2Expression()
        {
            // The parameter is shared by the body and the returned lambda.
            ParameterExpression evaluation = Expression.Parameter(typeof(DEntity.Evaluation), "e");

            // When EvaluationData is non-null, this returns EvaluationData.Version.Version2 no
            // matter how many EvaluationDataVersions exist. Version2 must be an int for the
            // Func<Evaluation,int> lambda to build.
            return Expression.Lambda<Func<DEntity.Evaluation, int>>(
                Expression.Property(
                    Expression.Condition(
                        Expression.Not(
                            Expression.Call(
                                Expression.Property(evaluation, "EvaluationData"),
                                typeof(object).GetMethod("Equals", new Type[] { typeof(object) }),
                                new Expression[] { Expression.Constant(null)})),
                        Expression.Property(
                            Expression.Property(evaluation, "EvaluationData"),
                            "Version"),
                        Expression.Property(
                            Expression.Call(null, typeof(Enumerable).GetMethods().Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1 && m.ReturnType == m.GetGenericArguments()[0] && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0])})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion)),
                                Expression.Call(null,
                                    typeof(Enumerable).GetMethods().Single(m => m.Name == "Take" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(int)})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion)),
                                    Expression.Call(null,
                                        typeof(Enumerable).GetMethods().Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 && m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1])})).MakeGenericMethod(typeof(DEntity.EvaluationDataVersion), typeof(int)),
                                        Expression.Property(
                                            evaluation,
                                            "EvaluationDataVersions"),
                                        ((Expression<Func<DEntity.EvaluationDataVersion, int>>)(d => d.VersionNumber))),
                                    Expression.Constant(1))),
                            "Version")),
                    "Version2"), evaluation);
        }


    }
}
