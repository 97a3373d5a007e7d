/*
 * Reads evaluations for browsing and turns them into EvaluationBrowseDataDal rows.
 * BrowseEvaluations loads a set of evaluations by id in one query, projects them with
 * GetEvaluationSelectExpression, materializes the list and then maps each row in memory. Browse
 * looks up one evaluation within one folder, querying its current data and its saved versions
 * separately, and returns a saved-version row when one exists; otherwise it returns the current
 * data numbered with the highest saved version number, which is 0 when none is found. The two
 * expression builders use reflection to build a lambda by hand that reads Version3 or Version4. It
 * reads from the evaluation's current data version or, failing that, from its highest-numbered
 * saved version. EvaluationQueryData is a private row shape whose members match the ones
 * BrowseEvaluations maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Reflection;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Entity.Models;
using Version = Solrato.Platform20.DAL.Entity.Models.Version;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.Readers
{
    public partial class EvaluationReader
    {
        /// <summary>
        /// Builds by hand the tree for e =&gt; (!e.EvaluationData.Equals(null) ?
        /// e.EvaluationData.Version : e.EvaluationDataVersions.OrderByDescending(d =&gt;
        /// d.VersionNumber).Take(1).FirstOrDefault().Version).Version3. The conditional only
        /// chooses which Version entity to use, and Version3 is read once from whichever branch
        /// wins. Example: an evaluation with no EvaluationData and saved versions numbered 1, 3 and
        /// 2 sorts them to 3, 2, 1, Take(1) keeps 3, and that version's Version supplies the int.
        /// </summary>
        private static Expression<Func<Evaluation, int>> GetLatestSoftwareVersion3Expression()
        {
            // One ParameterExpression is shared by every Property access in the body and by
            // Expression.Lambda. Parameters are matched by reference, not by name, so creating a
            // second parameter also named e would leave the body pointing at an unbound variable.
            var parameter = Expression.Parameter(typeof(Evaluation), "e");
            
            // Each Single query over Enumerable.GetMethods selects exactly one generic definition
            // by arity, parameter count, return type and parameter types. The matches are
            // FirstOrDefault(IEnumerable<T>) without a predicate, Take(IEnumerable<T>, int), and
            // OrderByDescending(IEnumerable<T>, Func<T,K>) without a comparer. Single throws
            // InvalidOperationException if the runtime offers zero or several matches. Getters are
            // found by their compiled names get_X. GetMethod returns null for an absent name, and
            // Expression.Property then throws. The key selector is a lambda expression whose Type
            // is Func<EvaluationDataVersion,int>, so it fits the Func parameter as a nested
            // lambda.
            var body = Expression.Property(
                Expression.Condition(
                    Expression.Not(Expression.Call(Expression.Property(parameter, typeof(Evaluation).GetMethod("get_EvaluationData", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)), typeof(Object).GetMethod("Equals", new[] { typeof(Object) }), Expression.Constant(null, typeof(object)))),
                    Expression.Property(
                        Expression.Property(parameter,
                            typeof(Evaluation).GetMethod("get_EvaluationData", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)),
                            typeof(EvaluationData).GetMethod("get_Version", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)),
                    Expression.Property(
                        Expression.Call(
                            null,
                            typeof(Enumerable).GetMethods()
                                .Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic
                                             && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1
                                             && m.ReturnType == m.GetGenericArguments()[0]
                                             && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(
                                                new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                            Expression.Call(
                                null,
                                typeof(Enumerable).GetMethods()
                                    .Single(m => m.Name == "Take" && m.IsGenericMethodDefinition && m.IsStatic
                                                 && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2
                                                 && m.ReturnType ==
                                                 typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0])
                                                 && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(
                                                    new[]
                                                    {
                                                        typeof(IEnumerable<>).MakeGenericType(
                                                            m.GetGenericArguments()[0]),
                                                        typeof(int)
                                                    })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                Expression.Call(
                                    null,
                                    typeof(Enumerable).GetMethods()
                                        .Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition
                                                     && m.IsStatic && m.GetGenericArguments().Length == 2
                                                     && m.GetParameters().Length == 2 && m.ReturnType ==
                                                     typeof(IOrderedEnumerable<>).MakeGenericType(
                                                         m.GetGenericArguments()[0])
                                                     && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(
                                                        new[]
                                                        {
                                                            typeof(IEnumerable<>).MakeGenericType(
                                                                m.GetGenericArguments()[0]),
                                                            typeof(Func<,>).MakeGenericType(
                                                                m.GetGenericArguments()[0], m.GetGenericArguments()[1])
                                                        })).MakeGenericMethod(typeof(EvaluationDataVersion), typeof(int)),
                                    Expression.Property(parameter,
                                        typeof(Evaluation).GetMethod("get_EvaluationDataVersions", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)),
                                        (Expression<Func<EvaluationDataVersion, int>>)((d) => d.VersionNumber)),
                                        Expression.Constant(1))),
                                        typeof(EvaluationDataVersion).GetMethod("get_Version", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))),
                typeof(Version).GetMethod("get_Version3", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance));

            // Typed as Expression<Func<Evaluation,int>>, the result can be passed to an IQueryable
            // operator for a LINQ provider to translate, or compiled with Compile() to run in
            // memory.
            return Expression.Lambda<Func<Evaluation, int>>(body, parameter);
        }
        
        /// <summary>
        /// Same tree as GetLatestSoftwareVersion3Expression except for the final getter, so both
        /// pick the Version entity by the same rule. A change to how that entity is chosen has to
        /// be made in both builders to keep Version3 and Version4 reading from the same source.
        /// </summary>
        private static Expression<Func<Evaluation, int>> GetLatestSoftwareVersion4Expression()
        {
            var parameter = Expression.Parameter(typeof(Evaluation), "e");
            // Identical to the Version3 body down to the chosen Version entity. The only
            // difference is that get_Version4 is read at the end instead of get_Version3.
            var body = Expression.Property(
                Expression.Condition(
                    Expression.Not(Expression.Call(Expression.Property(parameter, typeof(Evaluation).GetMethod("get_EvaluationData", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)), typeof(Object).GetMethod("Equals", new[] { typeof(Object) }), Expression.Constant(null, typeof(object)))),
                    Expression.Property(
                        Expression.Property(parameter,
                            typeof(Evaluation).GetMethod("get_EvaluationData", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)),
                            typeof(EvaluationData).GetMethod("get_Version", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)),
                    Expression.Property(
                        Expression.Call(
                            null,
                            typeof(Enumerable).GetMethods()
                                .Single(m => m.Name == "FirstOrDefault" && m.IsGenericMethodDefinition && m.IsStatic
                                             && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1
                                             && m.ReturnType == m.GetGenericArguments()[0]
                                             && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(
                                                new[] { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]) })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                            Expression.Call(
                                null,
                                typeof(Enumerable).GetMethods()
                                    .Single(m => m.Name == "Take" && m.IsGenericMethodDefinition && m.IsStatic
                                                 && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2
                                                 && m.ReturnType ==
                                                 typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0])
                                                 && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(
                                                    new[]
                                                    {
                                                        typeof(IEnumerable<>).MakeGenericType(
                                                            m.GetGenericArguments()[0]),
                                                        typeof(int)
                                                    })).MakeGenericMethod(typeof(EvaluationDataVersion)),
                                Expression.Call(
                                    null,
                                    typeof(Enumerable).GetMethods()
                                        .Single(m => m.Name == "OrderByDescending" && m.IsGenericMethodDefinition
                                                     && m.IsStatic && m.GetGenericArguments().Length == 2
                                                     && m.GetParameters().Length == 2 && m.ReturnType ==
                                                     typeof(IOrderedEnumerable<>).MakeGenericType(
                                                         m.GetGenericArguments()[0])
                                                     && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(
                                                        new[]
                                                        {
                                                            typeof(IEnumerable<>).MakeGenericType(
                                                                m.GetGenericArguments()[0]),
                                                            typeof(Func<,>).MakeGenericType(
                                                                m.GetGenericArguments()[0], m.GetGenericArguments()[1])
                                                        })).MakeGenericMethod(typeof(EvaluationDataVersion), typeof(int)),
                                    Expression.Property(parameter,
                                        typeof(Evaluation).GetMethod("get_EvaluationDataVersions", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)),
                                        (Expression<Func<EvaluationDataVersion, int>>)((d) => d.VersionNumber)),
                                        Expression.Constant(1))),
                                        typeof(EvaluationDataVersion).GetMethod("get_Version", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))),
                typeof(Version).GetMethod("get_Version4", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance));
            return Expression.Lambda<Func<Evaluation, int>>(body, parameter);
        }
        
        /// <summary>
        /// Private nested row shape, visible only inside EvaluationReader. Its members carry the
        /// names that BrowseEvaluations reads when it maps rows into EvaluationBrowseDataDal.
        /// </summary>
        private class EvaluationQueryData
        {
            internal Guid EvaluationId { get; set; }
            internal string Name { get; set; }
            internal bool IsGxpMode { get; set; }
            /// <summary>
            /// When rows are mapped, only FolderId is read from this, so a row whose Folder is null
            /// throws NullReferenceException at mapping time.
            /// </summary>
            internal Folder Folder { get; set; }
            internal string Description { get; set; }
            internal string Comment { get; set; }
            internal DateTimeOffset ModifiedDate { get; set; }
            internal DateTimeOffset CreatedDate { get; set; }
            internal SolratoUser ModifiedByUser { get; set; }
            internal SolratoUser CreatedByUser { get; set; }
            /// <summary>
            /// This is the entity Version through the file's using alias, not System.Version. Its
            /// ProductName and SoftwareVersion become SoftwareName and SoftwareVersion in the
            /// browse row, so a null value here also makes the mapping throw.
            /// </summary>
            internal Version Version { get; set; }
            internal int VersionNumber { get; set; }
            internal bool IsDraftVersion { get; set; }
            internal bool IsReadOnlyVersion { get; set; }
            internal Guid? PublishedProcedureId { get; set; }
            internal int? PublishedProcedureVersion { get; set; }
        }
        
        /// <summary>
        /// Filters evaluations whose id is in evaluationIds; with Entity Framework this Contains
        /// becomes a SQL IN list. It eager-loads users, folder, runs and versions, applies the
        /// projection that isIgnoreDraftVersion selects, and maps each row. Select is one-to-one,
        /// so the result has one row per matched evaluation, and a repeated id in the input still
        /// matches each evaluation once. An empty id set yields an empty result. No ordering is
        /// applied.
        /// </summary>
        public IEnumerable<EvaluationBrowseDataDal> BrowseEvaluations(IEnumerable<Guid> evaluationIds, bool isIgnoreDraftVersion)
        {
            // ToList runs inside the CatchKnownExceptions lambda, so the database round trip and
            // its known errors are handled there. The trailing Select over the list is deferred
            // LINQ to Objects. The mapping therefore runs only when the caller enumerates, outside
            // the handler, and builds new EvaluationBrowseDataDal objects on every enumeration.
            var evaluations = ContextExceptionHandling.CatchKnownExceptions(() =>
                Context.Evaluations.Where(e => evaluationIds.Contains(e.EvaluationId))
                    .Include(e => e.EvaluationData.SolratoUserCreatedBy)
                    .Include(e => e.EvaluationData.SolratoUserModifiedBy)
                    .Include(e => e.Folder)
                    .Include(e => e.Runs)
                    .Include(v => v.EvaluationData.Version)
                    .Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserCreatedBy))
                    .Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserModifiedBy))
                    .Include(e => e.EvaluationDataVersions.Select(r => r.Version))
                    .Select(GetEvaluationSelectExpression(isIgnoreDraftVersion))
                    .ToList() //Select? Why? Becase this exectues the existing query instead if adding a new SQL filter.
                    .Select(x => new EvaluationBrowseDataDal
                                 {
                                     Name = x.Name,
                                     EvaluationId = x.EvaluationId,
                                     Description = x.Description,
                                     Comment = x.Comment,
                                     ModifiedDate = x.ModifiedDate,
                                     CreatedDate = x.CreatedDate,
                                     CreatedByUser = x.CreatedByUser,
                                     ModifiedByUser = x.ModifiedByUser,
                                     SoftwareName = x.Version.ProductName,
                                     SoftwareVersion = x.Version.SoftwareVersion,
                                     VersionNumber = x.VersionNumber,
                                     IsDraftVersion = x.IsDraftVersion,
                                     IsReadOnlyVersion = x.IsReadOnlyVersion,
                                     IsGxPEvaluation = x.IsGxpMode,
                                     FolderId = x.Folder.FolderId,
                                     PublishedProcedureId = x.PublishedProcedureId,
                                     PublishedProcedureVersion = x.PublishedProcedureVersion
                                 }));

            // Returns a lazy sequence over an already loaded list; no further database access
            // happens when it is enumerated.
            return evaluations;
        }

        /// <summary>
        /// Issues three queries, each restricted to the given folder and evaluation id: the current
        /// evaluation data, all of its saved versions, and the highest saved version number. A
        /// saved-version row is preferred, and the current data is used only when no saved version
        /// is found. An evaluation id that exists in a different folder matches nothing, and the
        /// method then returns null.
        /// </summary>
        public EvaluationBrowseDataDal Browse(Folder folder, Guid selectedEvaluationId, string evaluationName, bool isGxPEvaluation, bool isIgnoreDraftVersion)
        {
            // Projects the evaluation's current data into an anonymous row fixed as draft and not
            // read-only. No version number or comment is selected here; the number is supplied
            // later from draftVersionNumber.
            var evaluations = Context.Evaluations
                                      .Include(e => e.EvaluationData.SolratoUserCreatedBy)
                                      .Include(e => e.EvaluationData.SolratoUserModifiedBy)
                                      .Include(e => e.EvaluationData.Version)
                                      .Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserCreatedBy))
                                      .Include(e => e.EvaluationDataVersions.Select(r => r.SolratoUserModifiedBy))
                                      .Include(e => e.EvaluationDataVersions.Select(r => r.Version))
                                      .Include(e => e.Runs)
                                      .Where(e => e.Folder.FolderId == folder.FolderId && e.EvaluationId == selectedEvaluationId)
                                      .Select(x => new
                                                   {
                                                       EvaluationId = x.EvaluationId,
                                                       Name = x.Name,
                                                       IsGxPEvaluation = x.IsGxpMode,
                                                       Description = x.EvaluationData.Description,
                                                       ModifiedDate = x.EvaluationData.ModifiedDate,
                                                       CreatedDate = x.EvaluationData.CreatedDate,
                                                       CreatedByUser = x.EvaluationData.SolratoUserCreatedBy,
                                                       ModifiedByUser = x.EvaluationData.SolratoUserModifiedBy,
                                                       Version = x.EvaluationData.Version,
                                                       IsReadOnlyVersion = false,
                                                       IsDraftVersion = true,
                                                   }).ToList(); //Why .ToList()? Becase this exectues the existing query instead if adding a new SQL filter.

            // Queries the evaluation's saved versions, which may be many rows, each marked
            // read-only and carrying its own VersionNumber and VersionComment. Name and GxP mode
            // come from the parent evaluation, and description, dates and users come from the
            // version itself.
            var evaluationDataVersions = Context.EvaluationDataVersion
                                      .Include(e => e.Evaluation)
                                      .Include(e => e.SolratoUserCreatedBy)
                                      .Include(e => e.SolratoUserModifiedBy)
                                      .Include(e => e.Version)
                                      .Where(e => e.Evaluation.Folder.FolderId == folder.FolderId && e.Evaluation.EvaluationId == selectedEvaluationId)
                                      .Select(x => new
                                                   {
                                                       EvaluationId = x.EvaluationId,
                                                       Name = x.Evaluation.Name,
                                                       IsGxPEvaluation = x.Evaluation.IsGxpMode,
                                                       Description = x.Description,
                                                       VersionComment = x.VersionComment,
                                                       ModifiedDate = x.ModifiedDate,
                                                       CreatedDate = x.CreatedDate,
                                                       CreatedByUser = x.SolratoUserCreatedBy,
                                                       ModifiedByUser = x.SolratoUserModifiedBy,
                                                       Version = x.Version,
                                                       IsReadOnlyVersion = true,
                                                       VersionNumber = x.VersionNumber
                                                   }).ToList(); //Why .ToList()? Becase this exectues the existing query instead if adding a new SQL filter.

            // Highest version number among saved versions, or 0 when there is none. Casting
            // to int? lets FirstOrDefault return null on an empty set instead of 0 from the
            // database, and ?? then supplies the 0.
            var draftVersionNumber = Context.EvaluationDataVersion.Where(e => e.Evaluation.Folder.FolderId == folder.FolderId 
                                                                                && e.EvaluationId == selectedEvaluationId)
                                                         .Select(x => (int?)x.VersionNumber).OrderByDescending(x => x)
                                                         .FirstOrDefault() ?? 0;

            // The saved-version path fills Comment from the version comment and leaves
            // IsDraftVersion at its default of false.
            var selectedEvaluation = evaluationDataVersions.Select(x => new EvaluationBrowseDataDal
                                                                                      {
                                                                                          Name = x.Name,
                                                                                          EvaluationId = x.EvaluationId,
                                                                                          Description = x.Description,
                                                                                          Comment = x.VersionComment,
                                                                                          ModifiedDate = x.ModifiedDate,
                                                                                          CreatedDate = x.CreatedDate,
                                                                                          CreatedByUser = x.CreatedByUser,
                                                                                          ModifiedByUser = x.ModifiedByUser,
                                                                                          SoftwareName = x.Version.ProductName,
                                                                                          SoftwareVersion = x.Version.SoftwareVersion,
                                                                                          VersionNumber = x.VersionNumber,
                                                                                          IsReadOnlyVersion = x.IsReadOnlyVersion,
                                                                                          IsGxPEvaluation = x.IsGxPEvaluation
                                                                                      }).FirstOrDefault();

            // The fallback is reached only when the saved-version list is empty. Example: with
            // saved versions 1 and 2 the first branch already returned a row; with none, this
            // branch builds the draft row and draftVersionNumber is 0.
            if (selectedEvaluation == null)
            {
                // Maps the current-data row, taking its version number from draftVersionNumber and
                // its draft and read-only flags from the projection. Comment is not assigned on
                // this path.
                selectedEvaluation = evaluations.Select(x => new EvaluationBrowseDataDal
                                                                          {
                                                                              Name = x.Name,
                                                                              EvaluationId = x.EvaluationId,
                                                                              Description = x.Description,
                                                                              ModifiedDate = x.ModifiedDate,
                                                                              CreatedDate = x.CreatedDate,
                                                                              CreatedByUser = x.CreatedByUser,
                                                                              ModifiedByUser = x.ModifiedByUser,
                                                                              SoftwareName = x.Version.ProductName,
                                                                              SoftwareVersion = x.Version.SoftwareVersion,
                                                                              VersionNumber = draftVersionNumber,
                                                                              IsReadOnlyVersion = x.IsReadOnlyVersion,
                                                                              IsDraftVersion = x.IsDraftVersion,
                                                                              IsGxPEvaluation = x.IsGxPEvaluation
                                                                          }).FirstOrDefault();
            }


            // Null when neither the saved-version query nor the current-data query returned a row
            // for this folder and id.
            return selectedEvaluation;

        }
    }
}
