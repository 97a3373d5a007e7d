/*
 * Builds deferred Entity Framework queries and expression trees over Evaluation entities for
 * AssayManagerService. EvaluationsInFolderQuery narrows the evaluations in the shared _context to
 * one folder, and the mode flags decide which extra filters it adds. The four static builders each
 * return a lambda from Evaluation to one value: description, modified date, created date or
 * modifier's full name. Each lambda reads that value from EvaluationData when it is present, and
 * otherwise from the EvaluationDataVersion with the highest VersionNumber. The builders share no
 * state and can be called in any order. None of these methods touches the database, because
 * results are only produced when a caller enumerates or executes the query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public partial class AssayManagerService : IDisposable
    {
        /// <summary>
        /// Returns an unexecuted IQueryable, so callers can still add sorting, paging or
        /// projections (for example with the builders below) and the whole thing becomes one SQL
        /// statement. The result depends on the _context field of this partial class, so it must be
        /// enumerated before that context is disposed. In service mode gxPItemsMode is ignored
        /// completely. Outside service mode, both the run-type filter and the GxP filter apply.
        /// </summary>
        IQueryable<Evaluation> EvaluationsInFolderQuery(Guid selectedFolderId, bool isServiceMode, GxPItemsModeDal gxPItemsMode) 
        {
            // Holds the query as it grows. Each Where returns a new IQueryable, so reassigning
            // this variable is how the filters stack up.
            IQueryable<Evaluation> filteredEnumerable;
            
            // Service mode only limits the query by folder. Every evaluation in the folder is
            // visible, whatever run types it contains.
            if (isServiceMode) 
            {
                // Filters on the related Folder's key through the navigation property. The
                // provider turns this into a join or key comparison, and no Folder objects are
                // loaded.
                filteredEnumerable = _context.Evaluations.Where(e => e.Folder.FolderId == selectedFolderId);
            }
            else
            {
                // All is true for an empty sequence, so an evaluation with no runs passes this
                // filter. An evaluation is dropped as soon as any one of its runs has a RunType
                // with ServiceModeRequired set. Example: runs whose types have flags false and
                // true are excluded, and runs with flags false and false are kept.
                filteredEnumerable = _context.Evaluations.Where(e => e.Folder.FolderId == selectedFolderId && e.Runs.All(r => r.RunType.ServiceModeRequired == false));
            }
            
            // This repeats the service-mode test on purpose, so the GxP narrowing is only ever
            // added on the non-service path. The first branch above stays untouched when the two
            // filters are combined.
            if (!isServiceMode)
            {
                // Only GxpOnly and NormalOnly add a filter. Any other GxPItemsModeDal value leaves
                // GxP and normal evaluations mixed. Inside the lambda, gxPItemsMode is a captured
                // local that EF sends as a parameter, so the ternary picks IsGxpMode true for
                // GxpOnly and IsGxpMode false for NormalOnly in the generated SQL.
                if (gxPItemsMode == GxPItemsModeDal.GxpOnly || gxPItemsMode == GxPItemsModeDal.NormalOnly)
                    filteredEnumerable = filteredEnumerable.Where(r => gxPItemsMode == GxPItemsModeDal.GxpOnly ? r.IsGxpMode : r.IsGxpMode == false);
            }
            
            // Nothing has run yet. Errors such as an untranslatable expression only appear when
            // the caller enumerates the result.
            return filteredEnumerable;
        }

        /// <summary>
        /// Builds e =&gt; e.EvaluationData is not null ? e.EvaluationData.Description :
        /// e.EvaluationDataVersions.OrderByDescending(d =&gt;
        /// d.VersionNumber).Take(1).FirstOrDefault().Description. The tree is built node by node,
        /// and it must stay a pure expression that the query provider translates to SQL. The null
        /// test calls Equals on the navigation itself, so running the compiled lambda on an object
        /// with a null EvaluationData would throw instead of taking the fallback branch. A new tree
        /// is built, and the reflection lookups run again, on each call.
        /// </summary>
        static Expression<Func<Evaluation, string>> GetLatestDescriptionExpression()
        {
            // The single parameter is shared by every Property node below. Using a different
            // ParameterExpression instance anywhere in the tree would make Lambda throw, because
            // that parameter would not be in scope.
            var param = Expression.Parameter(typeof(Evaluation), "e");
            // Property names are given as strings, so Expression.Property throws ArgumentException
            // here at run time if Evaluation or EvaluationDataVersion loses or renames a property.
            // The compiler cannot catch that. Each Enumerable method is found by reflection, and
            // Single must match exactly one overload. The extra checks on generic argument count,
            // parameter count and parameter types rule out the predicate, comparer and other
            // overloads. If they matched zero overloads, or more than one, Single would throw
            // InvalidOperationException. Example: versions numbered 1, 2 and 3 are ordered 3, 2,
            // 1, Take(1) keeps version 3, and FirstOrDefault yields it, so its Description is
            // returned.
            var query = Expression.Lambda<Func<Evaluation, string>>(
                                                                Expression.Condition(Expression.Not(Expression.Call(Expression.Property(param, "EvaluationData"), "Equals", null, Expression.Constant(null))),
                                                                                     Expression.Property(Expression.Property(param, "EvaluationData"), "Description"),
                                                                                     Expression.Property(Expression.Call(typeof(Enumerable).GetMethods().Single(m => m.Name == "FirstOrDefault" && 
                                                                                                                                                                  m.IsGenericMethodDefinition && 
                                                                                                                                                                  m.IsStatic == true && 
                                                                                                                                                                  m.GetGenericArguments().Length == 1 && 
                                                                                                                                                                  m.GetParameters().Length == 1 && 
                                                                                                                                                                  m.ReturnType == m.GetGenericArguments()[0] && 
                                                                                                                                                                  m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                                      (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                                                                                                        Expression.Call(typeof(Enumerable).GetMethods().Single(m => m.Name == "Take" && 
                                                                                                                                                                              m.IsGenericMethodDefinition && 
                                                                                                                                                                              m.IsStatic == true &&
                                                                                                                                                                              m.GetGenericArguments().Length == 1 && 
                                                                                                                                                                              m.GetParameters().Length == 2 &&
                                                                                                                                                                              m.ReturnType == typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && 
                                                                                                                                                                              m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                                                    (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(int) }))
                                                                                                                                                    .MakeGenericMethod(typeof(EvaluationDataVersion)),
                                                                                                                                    Expression.Call(typeof(Enumerable).GetMethods()
                                                                                                                                                                      .Single(m => m.Name == "OrderByDescending" && 
                                                                                                                                                                                   m.IsGenericMethodDefinition && 
                                                                                                                                                                                   m.IsStatic == true && 
                                                                                                                                                                                   m.GetGenericArguments().Length == 2 && 
                                                                                                                                                                                   m.GetParameters().Length == 2 &&
                                                                                                                                                                                   m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                                                                                                                                                                                   m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                                                       (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1]) }))
                                                                                                                                                    .MakeGenericMethod(typeof(EvaluationDataVersion), typeof(int)),
                                                                                                                                     Expression.Property(param, "EvaluationDataVersions"),
                                                                                                                                     (Expression<Func<EvaluationDataVersion, int>>)(d => d.VersionNumber)),
                                                                                                                        Expression.Constant(1))),
                                                                                     "Description")), param);
            // Returns the tree without compiling it, so it can be passed straight into IQueryable
            // methods such as OrderBy or Select.
            return query;
        }

        /// <summary>
        /// Same structure as the description builder, but it yields ModifiedDate.
        /// Expression.Condition needs both branches to have the same type, so
        /// EvaluationData.ModifiedDate and EvaluationDataVersion.ModifiedDate must both stay
        /// DateTimeOffset, or building the condition throws.
        /// </summary>
        static Expression<Func<Evaluation, DateTimeOffset>> GetLatestModifiedDateExpression()
        {
            
            // The one parameter shared by both branches of the conditional and by the
            // EvaluationDataVersions access.
            var param = Expression.Parameter(typeof(Evaluation), "e");
            // Example: with no EvaluationData, and versions 4 and 7 with modified dates at 10:00
            // and 09:00, the descending order by VersionNumber picks version 7. The result is
            // 09:00, not the later 10:00, because the choice follows version number and not date.
            // The key selector is written as a compiler-built
            // Expression<Func<EvaluationDataVersion, int>>, so it is embedded as a nested lambda
            // node that the provider can translate, not as a compiled delegate.
            var query = Expression.Lambda<Func<Evaluation, DateTimeOffset>>(
                Expression.Condition(Expression.Not(Expression.Call(Expression.Property(param, "EvaluationData"), "Equals", null, Expression.Constant(null))),
                                     Expression.Property(Expression.Property(param, "EvaluationData"), "ModifiedDate"),
                                     Expression.Property(Expression.Call(typeof(Enumerable).GetMethods().Single(m => m.Name == "FirstOrDefault" && 
                                                                                                                    m.IsGenericMethodDefinition && 
                                                                                                                    m.IsStatic == true && 
                                                                                                                    m.GetGenericArguments().Length == 1 && 
                                                                                                                    m.GetParameters().Length == 1 && 
                                                                                                                    m.ReturnType == m.GetGenericArguments()[0] && 
                                                                                                                    m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                        (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                                                                        Expression.Call(typeof(Enumerable).GetMethods().Single(m => m.Name == "Take" && 
                                                                                                                                              m.IsGenericMethodDefinition && 
                                                                                                                                              m.IsStatic == true &&
                                                                                                                                              m.GetGenericArguments().Length == 1 && 
                                                                                                                                              m.GetParameters().Length == 2 &&
                                                                                                                                              m.ReturnType == typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && 
                                                                                                                                              m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                    (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(int) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                                                                                    Expression.Call(typeof(Enumerable).GetMethods()
                                                                                                                                      .Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 &&
                                                                                                                                                   m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                                                                                                                                                   m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                       (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1]) }))
                                                                                                                                    .MakeGenericMethod(typeof(EvaluationDataVersion), typeof(int)),
                                                                                     Expression.Property(param, "EvaluationDataVersions"),
                                                                                     (Expression<Func<EvaluationDataVersion, int>>)(d => d.VersionNumber)),
                                                                        Expression.Constant(1))),
                                                                   "ModifiedDate")), param);
            
            // A caller gets an expression it can sort by, for example
            // query.OrderByDescending(GetLatestModifiedDateExpression()), so the choice between
            // the data and the latest version happens in SQL.
            return query;
        }

        /// <summary>
        /// Matches the modified-date builder except that both branches read CreatedDate. The date
        /// returned is the creation time of the current data row or of the highest-numbered
        /// version, not the first version's creation time.
        /// </summary>
        static Expression<Func<Evaluation, DateTimeOffset>> GetLatestCreatedDateExpression()
        {
            
            // Reused in every property access below, in the same way as in the sibling builders.
            var param = Expression.Parameter(typeof(Evaluation), "e");
            // The reflection queries here are written out again instead of being shared, so any
            // change to how FirstOrDefault, Take or OrderByDescending are found must be made in
            // all four builders. Example: an evaluation whose EvaluationData is present takes its
            // CreatedDate directly, and its versions are ignored.
            var query = Expression.Lambda<Func<Evaluation, DateTimeOffset>>(
                Expression.Condition(Expression.Not(Expression.Call(Expression.Property(param, "EvaluationData"), "Equals", null, Expression.Constant(null))),
                                     Expression.Property(Expression.Property(param, "EvaluationData"), "CreatedDate"),
                                     Expression.Property(Expression.Call(typeof(Enumerable).GetMethods().Single(m => m.Name == "FirstOrDefault" && 
                                                                                                                    m.IsGenericMethodDefinition && 
                                                                                                                    m.IsStatic == true && 
                                                                                                                    m.GetGenericArguments().Length == 1 && 
                                                                                                                    m.GetParameters().Length == 1 && 
                                                                                                                    m.ReturnType == m.GetGenericArguments()[0] && 
                                                                                                                    m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                        (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                                                                        Expression.Call(typeof(Enumerable).GetMethods().Single(m => m.Name == "Take" && 
                                                                                                                                              m.IsGenericMethodDefinition && 
                                                                                                                                              m.IsStatic == true &&
                                                                                                                                              m.GetGenericArguments().Length == 1 && 
                                                                                                                                              m.GetParameters().Length == 2 &&
                                                                                                                                              m.ReturnType == typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && 
                                                                                                                                              m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                    (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(int) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                                                                                    Expression.Call(typeof(Enumerable).GetMethods()
                                                                                                                                      .Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 &&
                                                                                                                                                   m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                                                                                                                                                   m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                       (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1]) }))
                                                                                                                                    .MakeGenericMethod(typeof(EvaluationDataVersion), typeof(int)),
                                                                                     Expression.Property(param, "EvaluationDataVersions"),
                                                                                     (Expression<Func<EvaluationDataVersion, int>>)(d => d.VersionNumber)),
                                                                        Expression.Constant(1))),
                                                                   "CreatedDate")), param);
            
            // Returns an uncompiled tree for use inside LINQ to Entities queries, like the other
            // builders.
            return query;
        }

        /// <summary>
        /// Yields the full name of the user who last modified the evaluation, taken from the data
        /// row or else from the highest-numbered version. Both branches end in a string, which
        /// satisfies Expression.Condition's requirement for matching branch types.
        /// </summary>
        static Expression<Func<Evaluation, string>> GetLatestModifiedByExpression()
        {
            // This parameter flows into both navigation chains below, so the modifier lookup is
            // tied to the same evaluation row as the version lookup.
            var param = Expression.Parameter(typeof(Evaluation), "e");
            // Same shape as the other builders, but it goes one step further, from
            // SolratoUserModifiedBy to FullName, on both branches. Either navigation can be
            // missing. In SQL a missing user gives a null name through the outer join, rather than
            // an exception.
            var query = Expression.Lambda<Func<Evaluation, string>>(
                                                                Expression.Condition(Expression.Not(Expression.Call(Expression.Property(param, "EvaluationData"), "Equals", null, Expression.Constant(null))),
                                                                                     Expression.Property(Expression.Property(Expression.Property(param, "EvaluationData"), "SolratoUserModifiedBy"), "FullName"),
                                                                                     Expression.Property(Expression.Property(Expression.Call(typeof(Enumerable).GetMethods().Single(m => m.Name == "FirstOrDefault" && 
                                                                                                                                                                              m.IsGenericMethodDefinition && 
                                                                                                                                                                              m.IsStatic == true && 
                                                                                                                                                                              m.GetGenericArguments().Length == 1 && 
                                                                                                                                                                              m.GetParameters().Length == 1 && 
                                                                                                                                                                              m.ReturnType == m.GetGenericArguments()[0] && 
                                                                                                                                                                              m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                                                  (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                                                                                            Expression.Call(typeof(Enumerable).GetMethods().Single(m => m.Name == "Take" && 
                                                                                                                                                                  m.IsGenericMethodDefinition && 
                                                                                                                                                                  m.IsStatic == true &&
                                                                                                                                                                  m.GetGenericArguments().Length == 1 && 
                                                                                                                                                                  m.GetParameters().Length == 2 &&
                                                                                                                                                                  m.ReturnType == typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) && 
                                                                                                                                                                  m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                                        (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(int) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                                                                                                        Expression.Call(typeof(Enumerable).GetMethods()
                                                                                                                                                          .Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition && m.IsStatic == true && m.GetGenericArguments().Length == 2 && m.GetParameters().Length == 2 &&
                                                                                                                                                                       m.ReturnType == typeof(IOrderedEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) &&
                                                                                                                                                                       m.GetParameters().Select(p => p.ParameterType).SequenceEqual
                                                                                                                                                                           (new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], m.GetGenericArguments()[1]) }))
                                                                                                                                                        .MakeGenericMethod(typeof(EvaluationDataVersion), typeof(int)),
                                                                                                                                         Expression.Property(param, "EvaluationDataVersions"),
                                                                                                                                         (Expression<Func<EvaluationDataVersion, int>>)(d => d.VersionNumber)),
                                                                                                            Expression.Constant(1))),
                                                                                                        "SolratoUserModifiedBy"), "FullName")), param);
            // Used as a sort key or projection in the same way as the other builders. A missing
            // user or version yields a null string in the query result, so callers that display or
            // compare the name should expect null.
            return query;
        }

    }
}
