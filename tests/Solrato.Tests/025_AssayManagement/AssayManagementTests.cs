/*
 * Tests the assay manager's search and folder features with no database behind them. Search
 * parameters are turned by PredicateBuilder.MakePredicates into one predicate per item type. These
 * predicates are either compiled and run on in-memory entities, or translated to SQL Server text
 * through a model built offline. The Assay helpers supply a session and a manager that point at an
 * unreachable server, so any path that really queries is expected to end in
 * DatabaseLostConnectionException. The folder tests build parent and child folders in memory and
 * read them back through a subclass that supplies the FolderTreeModel itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.AssayManagement;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData;
using Solrato.Platform20.DAL.Entity.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.AssayManagement
{
    internal static class Assay
    {
        // Loopback port 1: nothing listens there, so every query ends in the code's own lost-connection path.
        public const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Insight;Connect Timeout=2";

        /// <summary>
        /// Session for user DOM\bob with no licenses and no roles, pointing at the unreachable
        /// connection string; Manager passes it to the AssayManager constructor.
        /// </summary>
        public static SolratoSessionInfo Session() =>
            new SolratoSessionInfo(new DatabaseSessionInfo(new VersionNumber(1, 0, 0), Unreachable, "Insight"),
                new LicenseSessionInfo("test", new SolratoLicense[0]), new SessionUser("DOM\\bob", "Bob", new string[0]),
                new SoftwareVersion("Insight", new VersionNumberWithBuild(1, 0, 0, 0)));

        /// <summary>
        /// The data service gets the unreachable connection string, and the instrument type filter
        /// is the all-types implementation, so no run is dropped for its instrument type.
        /// </summary>
        public static AssayManager Manager() =>
            new AssayManager(new AssayManagerService(Unreachable), null, null, null, Session(), new Log4NetLogHandler())
            {
                InstrumentTypeFilterSettings = new InstrumentTypeSettingsAllImplementation()
            };

        /// <summary>
        /// Each call gives a fresh RunId, and a fresh folder id unless one is passed. The modified
        /// date defaults to now. Passing published true attaches an empty PublishedVersion, which
        /// the GxP test treats as the mark of a GxP run; false leaves it null.
        /// </summary>
        public static Run Run(string name, string description = "", Guid? folderId = null, bool published = false, bool serviceModeRequired = false, DateTimeOffset? modified = null) =>
            new Run
            {
                RunId = Guid.NewGuid(), Name = name, Description = description,
                Folder = new Folder { FolderId = folderId ?? Guid.NewGuid() },
                RunType = new RunType { Application = "Analysis", TypeOfRun = "Kinetics", ServiceModeRequired = serviceModeRequired },
                PublishedVersion = published ? new PublishedVersion() : null,
                ModifiedDate = modified ?? DateTimeOffset.Now
            };

        /// <summary>
        /// The type filter holds only Run, so the method, evaluation and evaluation method
        /// predicates built from these parameters reject everything. Terms are added in argument
        /// order. Order matters because a term's first constructor argument (UseOr) decides whether
        /// it joins the terms before it with OR or with AND.
        /// </summary>
        public static SearchParameters Runs(params SearchParameter<string>[] terms)
        {
            var parameters = new SearchParameters { TypeFilter = new List<SearchItemType> { SearchItemType.Run } };
            foreach (var term in terms)
            {
                parameters.Parameters.Add(term);
            }

            return parameters;
        }

        /// <summary>
        /// Compiles the run predicate for all instrument type families and applies it to one
        /// in-memory run, so filter logic is checked without SQL.
        /// </summary>
        public static bool Matches(SearchParameters parameters, Run run) =>
            PredicateBuilder.MakePredicates(parameters, InstrumentTypeFamilies.AllInstrumentTypes).RunPredicate.Compile()(run);
    }

    public class SearchTests
    {
        private static ObjectContext OfflineContext()
        {
            // The program's own model, compiled for SQL Server without a connection, so queries can be translated here.
            RuntimeHelpers.RunClassConstructor(typeof(DatabaseContext).TypeHandle);
            var builder = new DbModelBuilder();
            // GetUninitializedObject gives a DatabaseContext on which no constructor has run; it
            // exists only so the non-public OnModelCreating can be invoked to fill the builder.
            typeof(DatabaseContext).GetMethod("OnModelCreating", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(FormatterServices.GetUninitializedObject(typeof(DatabaseContext)), new object[] { builder });
            // Passing an explicit DbProviderInfo with manifest token "2008" lets Build compile the
            // model without asking a server for its version. The SqlConnection only gives the
            // context a provider connection to hold.
            return builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008")).Compile().CreateObjectContext<ObjectContext>(new SqlConnection(Assay.Unreachable));
        }

        [Fact]
        public void SearchSetsTheReaderPredicatesThenPagingEndsInLostConnection()
        {
            // PerformSearch is expected to store the predicates on SearchReader without touching
            // the database, so they can be inspected before paging fails.
            var manager = Assay.Manager();

            manager.PerformSearch(Assay.Runs(new SearchParameter<string>(false, "cerb speed", SearchParameterType.Name),
                                             new SearchParameter<string>(true, "cerb speed", SearchParameterType.Description)));

            // The name term (UseOr false) and the description term (UseOr true) are joined with
            // OR. "cerb check" matches through the name word "cerb". "Run 7" matches through the
            // description word "speed". "Run 8" with "kinetics" matches neither term.
            var runMatches = manager.SearchReader.SearchPredicates.RunPredicate.Compile();
            Assert.True(runMatches(Assay.Run("cerb check")));
            Assert.True(runMatches(Assay.Run("Run 7", "speed test")));
            Assert.False(runMatches(Assay.Run("Run 8", "kinetics")));
            // The method predicate is false because the type filter lists only runs.
            Assert.False(manager.SearchReader.SearchPredicates.MethodPredicate.Compile()(new MethodTemplate { Name = "cerb" }));
            // Page 1 with 25 items per page is the first step that reaches the database, so the
            // unreachable server surfaces as the program's own lost-connection exception.
            Assert.Throws<DatabaseLostConnectionException>(() => new FolderItemsModel(manager).GetPagedSearchResults(false, 1, 25, true));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EveryFilterTranslatesToSqlServer(bool serviceMode)
        {
            // Every filter is switched on at once, in both service and normal mode, with 250
            // selected folders in service mode and 2 otherwise. LINQ to Entities throws from
            // ToTraceString when it cannot translate an expression, so a predicate that uses
            // something SQL Server cannot express fails this test.
            var parameters = new SearchParameters
            {
                TypeFilter = new List<SearchItemType> { SearchItemType.Run, SearchItemType.Method, SearchItemType.Evaluation, SearchItemType.EvaluationMethod },
                GxPItemsMode = GxPItemsMode.GxpOnly,
                IsServiceMode = serviceMode,
                SearchDate = true,
                SearchUsers = true,
                SearchInstruments = true,
                IncludeSubfolders = true,
                SelectedFolderIdentities = Enumerable.Range(0, serviceMode ? 250 : 2).Select(i => Guid.NewGuid()).ToList(),
                SearchAba = true,
                SearchCapture = true,
                SearchKinetic = true
            };
            // One user with a fresh id and one default instrument give the user and instrument
            // filters a value to compare against.
            parameters.SearchUsersList.Add(new SolratoUser { UserId = Guid.NewGuid() });
            parameters.SearchInstrumentsList.Add(new Instrument());
            // Each string term type gets the same two-word term, and every one of them joins with
            // OR.
            foreach (var type in new[] { SearchParameterType.Name, SearchParameterType.Description, SearchParameterType.Ligand, SearchParameterType.Solution, SearchParameterType.PublishedProcedure })
            {
                parameters.Parameters.Add(new SearchParameter<string>(true, "cerb speed", type));
            }

            parameters.ParameterGuids.Add(new SearchParameter<Guid?>(true, Guid.NewGuid().ToString(), SearchParameterType.Guid));

            var predicates = PredicateBuilder.MakePredicates(parameters, InstrumentTypeFamilies.AllInstrumentTypes);

            using (var context = OfflineContext())
            {
                // ToTraceString only generates the SQL text without running it; a WHERE clause
                // shows the predicate became part of the query.
                Assert.Contains("WHERE", ((ObjectQuery)context.CreateObjectSet<Run>().Where(predicates.RunPredicate)).ToTraceString());
                Assert.Contains("WHERE", ((ObjectQuery)context.CreateObjectSet<MethodTemplate>().Where(predicates.MethodPredicate)).ToTraceString());
                Assert.Contains("WHERE", ((ObjectQuery)context.CreateObjectSet<Evaluation>().Where(predicates.EvalPredicate)).ToTraceString());
                Assert.Contains("WHERE", ((ObjectQuery)context.CreateObjectSet<EvaluationTemplate>().Where(predicates.EvalMethodPredicate)).ToTraceString());
            }
        }

        [Theory]
        [InlineData("cerb speed", "speed check", true)]
        [InlineData("\"cerb speed\"", "speed check", false)]
        [InlineData("\"cerb speed\"", "new cerb speed test", true)]
        [InlineData("  ", "anything", true)]
        [InlineData("cerb", "speed", false)]
        public void NameTermMatchesWholeTextOrAnyWordUnlessQuoted(string term, string runName, bool expected)
        {
            // Worked cases: unquoted "cerb speed" matches "speed check" through the word "speed".
            // Quoted, it needs the whole phrase, so "speed check" fails and "new cerb speed test"
            // passes. A whitespace-only term matches any run, and "cerb" does not match "speed".
            Assert.Equal(expected, Assay.Matches(Assay.Runs(new SearchParameter<string>(false, term, SearchParameterType.Name)), Assay.Run(runName)));
        }

        [Theory]
        [InlineData(false, "alpha", "beta", true)]
        [InlineData(false, "alpha", "gamma", false)]
        [InlineData(true, "alpha", "gamma", true)]
        [InlineData(true, "delta", "beta", true)]
        [InlineData(true, "delta", "gamma", false)]
        public void TermsJoinWithAndUnlessUseOr(bool useOr, string name, string description, bool expected)
        {
            // Worked cases: with AND, the run "alpha"/"beta" passes and "alpha"/"gamma" fails.
            // With OR, "alpha"/"gamma" passes on the name and "delta"/"beta" passes on the
            // description. Only "delta"/"gamma", matching neither term, fails.
            var parameters = Assay.Runs(new SearchParameter<string>(false, "alpha", SearchParameterType.Name),
                                        new SearchParameter<string>(useOr, "beta", SearchParameterType.Description));

            Assert.Equal(expected, Assay.Matches(parameters, Assay.Run(name, description)));
        }

        [Theory]
        [InlineData(GxPItemsMode.BothNormalAndGxP, false, false, true)]
        [InlineData(GxPItemsMode.GxpOnly, true, false, true)]
        [InlineData(GxPItemsMode.GxpOnly, false, false, false)]
        [InlineData(GxPItemsMode.NormalOnly, true, false, false)]
        [InlineData(GxPItemsMode.BothNormalAndGxP, false, true, false)]
        public void RunsFollowGxPModeAndHideServiceRunsOutsideServiceMode(GxPItemsMode mode, bool published, bool serviceModeRequired, bool expected)
        {
            var parameters = Assay.Runs();
            parameters.GxPItemsMode = mode;

            // Worked cases: BothNormalAndGxP keeps an unpublished run. GxpOnly keeps only a
            // published run. NormalOnly drops a published one. A run whose type requires service
            // mode is dropped even in BothNormalAndGxP, because IsServiceMode is left at its
            // default here.
            Assert.Equal(expected, Assay.Matches(parameters, Assay.Run("Run", published: published, serviceModeRequired: serviceModeRequired)));
        }

        [Fact]
        public void ItemTypesLeftOutOfTheTypeFilterMatchNothing()
        {
            var predicates = PredicateBuilder.MakePredicates(Assay.Runs(), InstrumentTypeFamilies.AllInstrumentTypes);

            Assert.True(predicates.RunPredicate.Compile()(Assay.Run("Run")));
            Assert.False(predicates.MethodPredicate.Compile()(new MethodTemplate()));
            Assert.False(predicates.EvalPredicate.Compile()(new Evaluation()));
            Assert.False(predicates.EvalMethodPredicate.Compile()(new EvaluationTemplate()));
        }

        [Theory]
        [InlineData(-1, false)]
        [InlineData(0, true)]
        [InlineData(2, true)]
        [InlineData(3, false)]
        public void DateSearchKeepsRunsModifiedWithinTheBounds(int daysAfterFrom, bool expected)
        {
            // The bounds are 1 March to 3 March, both at midnight UTC. A run modified at the lower
            // bound or two days later is kept, so both bounds count as inside. A run modified one
            // day before or three days after is dropped.
            var from = new DateTimeOffset(2024, 3, 1, 0, 0, 0, TimeSpan.Zero);
            var parameters = Assay.Runs();
            parameters.SearchDate = true;
            parameters.FromDate = from;
            parameters.ToDate = from.AddDays(2);

            Assert.Equal(expected, Assay.Matches(parameters, Assay.Run("Run", modified: from.AddDays(daysAfterFrom))));
        }

        [Theory]
        [InlineData(2)]
        [InlineData(250)]
        public void SubfolderSearchKeepsOnlyRunsInTheSelectedFolders(int folderCount)
        {
            // The same check runs with 2 and with 250 folders, so the outcome is not expected to
            // depend on the list size. A run in the last listed folder is kept, and a run in a
            // fresh folder is dropped.
            var folders = Enumerable.Range(0, folderCount).Select(i => Guid.NewGuid()).ToList();
            var parameters = Assay.Runs();
            parameters.IncludeSubfolders = true;
            parameters.SelectedFolderIdentities = folders;

            Assert.True(Assay.Matches(parameters, Assay.Run("Run", folderId: folders.Last())));
            Assert.False(Assay.Matches(parameters, Assay.Run("Run")));
        }

        [Fact]
        public void GuidTermFindsTheItemAndAnInvalidGuidIsLeftOut()
        {
            var run = Assay.Run("Run");
            var parameters = Assay.Runs();
            // Text that does not parse as a Guid is left out of the filter entirely, so with it
            // alone every run still matches.
            parameters.ParameterGuids.Add(new SearchParameter<Guid?>(false, "no guid", SearchParameterType.Guid));
            Assert.True(Assay.Matches(parameters, Assay.Run("Other")));

            // Once a valid RunId term is added, only that run matches, while the first term stays
            // marked invalid.
            parameters.ParameterGuids.Add(new SearchParameter<Guid?>(false, run.RunId.ToString(), SearchParameterType.Guid));
            Assert.False(parameters.ParameterGuids[0].IsValidSearchParameter);
            Assert.True(Assay.Matches(parameters, run));
            Assert.False(Assay.Matches(parameters, Assay.Run("Other")));
        }
    }

    public class FolderTreeTests
    {
        /// <summary>
        /// The base AssayManager is built with its parameterless constructor, and the getter-only
        /// override returns the tree passed in.
        /// </summary>
        private sealed class InMemoryTreeManager : AssayManager
        {
            // Uses the manager's own test hook: the tree comes from memory instead of the database.
            public InMemoryTreeManager(FolderTreeModel tree) { FolderTreeModel = tree; }
            public override FolderTreeModel FolderTreeModel { get; }
        }

        /// <summary>
        /// Sets both links, the child's ParentFolder and the parent's child list, so the tree is
        /// consistent in whichever direction the tested code walks it.
        /// </summary>
        private static Folder Child(Folder parent, string name)
        {
            var folder = new Folder { FolderId = Guid.NewGuid(), Name = name, ParentFolder = parent };
            parent.AddChildFolder(folder);
            return folder;
        }

        [Fact]
        public void RootsAreSortedByNameAndTheFlatListWalksEachTreeParentFirst()
        {
            var zeta = new Folder { FolderId = Guid.NewGuid(), Name = "Zeta" };
            var alpha = new Folder { FolderId = Guid.NewGuid(), Name = "Alpha" };
            var child = Child(alpha, "Child");
            var grandChild = Child(child, "GrandChild");
            var tree = new FolderTreeModel();

            // The folders are passed in mixed order with nested ones included. Only those without
            // a parent become roots, sorted by name (Alpha before Zeta). The flat list walks depth
            // first, parent first: Alpha, Child, GrandChild, Zeta.
            tree.GenerateRootFolder(new List<IFolder> { zeta, grandChild, alpha, child });

            Assert.Equal(new IFolder[] { alpha, zeta }, tree.RootFolders);
            Assert.Equal(new IFolder[] { alpha, child, grandChild, zeta }, tree.GetFoldersInFlatList);
        }

        [Fact]
        public void FolderPathRunsFromTheRootAndEndsWithABackslash()
        {
            var root = new Folder { FolderId = Guid.NewGuid(), Name = "Root" };
            var leaf = Child(Child(root, "A"), "B");
            var tree = new FolderTreeModel();
            tree.GenerateRootFolder(new List<IFolder> { root });

            // Names are joined from the root down with a backslash after each, giving Root\A\B\.
            // An id that is not in the tree throws InvalidOperationException.
            Assert.Equal("Root\\A\\B\\", new InMemoryTreeManager(tree).GetFolderPath(leaf.FolderId));
            Assert.Throws<InvalidOperationException>(() => new InMemoryTreeManager(tree).GetFolderPath(Guid.NewGuid()));
        }

        [Fact]
        public void DeletingAFolderFirstAsksTheDatabaseWhetherItIsUsed()
        {
            var manager = Assay.Manager();

            // The expected exception shows the usage check reaches the database before the delete
            // can go ahead.
            Assert.Throws<DatabaseLostConnectionException>(() => manager.DeleteFolder(new Folder { FolderId = Guid.NewGuid(), Name = "Old" }));
        }

        [Fact]
        public void MixedSearchPageMapsAPublishedProcedureAndTheItemsAfterIt()
        {
            var procedureId = Guid.NewGuid();
            // TotalCount is set by hand to match the two entities; the mapper is expected to keep
            // the count, the order and the concrete item types.
            var page = new PagedList<IBrowseDataItemDal> { TotalCount = 2 };
            page.Entities.Add(new PublishedProcedureBrowseDataDal { PublishedProcedureId = procedureId, Name = "Procedure", PublishedProcedureVersion = 2 });
            page.Entities.Add(new RunBrowseDataDal { RunId = Guid.NewGuid(), Name = "Run" });

            var mapped = BrowseDataMapper.MapBrowseDataItem(page);

            Assert.Equal(2, mapped.Entities.Count);
            var procedure = Assert.IsType<PublishedProcedureBrowseData>(mapped.Entities[0]);
            Assert.Equal(procedureId, procedure.PublishedProcedureId);
            Assert.Equal("Procedure", procedure.Name);
            Assert.IsType<RunBrowseData>(mapped.Entities[1]);
        }
    }
}
