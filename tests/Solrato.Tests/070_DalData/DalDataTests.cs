/*
 * Checks the data layer without a reachable database server. Entity models are built from each
 * context's own configuration against a provider manifest. Services are pointed at a server that
 * cannot be reached, to show their queries fail as a lost connection. Migrations are found by
 * reflection and their recorded operations inspected. Search criteria predicates are compiled and
 * run over in-memory rows, and service rules run on plain objects or a context whose only usable
 * part is an in-memory set.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.DAL.Data;
using Solrato.Platform20.DAL.Data.MachineLearningService;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Data.Service.Predicate;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;
using AssayManager = Solrato.Platform20.DAL.Data.Service.AssayManagerService.AssayManagerService;

namespace Solrato.Tests.DalData
{
    public class DatabaseModelTests
    {
        /// <summary>
        /// Builds and compiles the model for TContext with no database, failing the test if the
        /// mapping cannot be built or lacks the expected entity.
        /// </summary>
        private static DbCompiledModel BuildModel<TContext>() where TContext : DbContext
        {
            // The context's own OnModelCreating, built against the SQL Server 2008 manifest without a connection.
            // Its type initializer runs first, so EF finds the assembly's DatabaseConfiguration.
            RuntimeHelpers.RunClassConstructor(typeof(TContext).TypeHandle);
            var builder = new DbModelBuilder();
            // No constructor runs, so no connection string is read and no connection is made; the
            // object only hosts the OnModelCreating call.
            var context = FormatterServices.GetUninitializedObject(typeof(TContext));
            typeof(TContext).GetMethod("OnModelCreating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(context, new object[] { builder });
            // Build needs a provider and manifest token in place of a live connection to pick
            // store types.
            var model = builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008"));
            // A DatabaseContext model must map "Run", and any other context must map
            // "PredictionModel", so a context that silently maps nothing fails here rather than
            // passing.
            Assert.Contains(model.StoreModel.EntityTypes, t => t.Name == (typeof(TContext) == typeof(DatabaseContext) ? "Run" : "PredictionModel"));
            return model.Compile();
        }

        [Fact]
        public void DatabaseContextModelBuildsForSqlServer()
        {
            Assert.NotNull(BuildModel<DatabaseContext>());
        }

        [Fact]
        public void MachineLearningContextModelBuildsForSqlServer()
        {
            Assert.NotNull(BuildModel<MachineLearningContext>());
        }

        [Fact]
        public void QueryWithoutReachableServerEndsInLostConnection()
        {
            // Loopback address and port with a two-second connect timeout, so opening the
            // connection fails quickly instead of hanging.
            using (var service = new AssayManager("Data Source=127.0.0.1,1;Initial Catalog=Insight;Connect Timeout=2"))
            {
                // EF translates the browse projection to SQL before it opens the connection.
                Assert.Throws<DatabaseLostConnectionException>(() => service.EvaluationReader.GetEvaluations(new[] { Guid.NewGuid() }, true));
                // The same service instance is used after the first failure, so a failed query
                // must leave it able to report the same exception again.
                Assert.Throws<DatabaseLostConnectionException>(() => service.InstrumentList());
            }
        }

        [Fact]
        public void MergedActionHistoryQueryTranslatesThenEndsInLostConnection()
        {
            using (var service = new ActionHistoryService("Data Source=127.0.0.1,1;Initial Catalog=Insight;Connect Timeout=2", true))
            {
                // Every history kind gets its default criteria, so the merged query is built over
                // all of them; Assert.Throws matches the exact type, so any other error, such as a
                // failed translation, fails the test.
                Assert.Throws<DatabaseLostConnectionException>(() => service.GetActionHistoryPagedRows(0, 10, false,
                    new ActionHistoryRunSearchCriteria().BuildExpression(), new ActionHistoryUserSearchCriteria().BuildExpression(),
                    new ActionHistoryEvaluationSearchCriteria().BuildExpression(), new ActionHistoryAllowedClientVersionSearchCriteria().BuildExpression(),
                    new ActionHistoryFolderSearchCriteria().BuildExpression(), new ActionHistoryEvaluationTemplateSearchCriteria().BuildExpression(),
                    new ActionHistoryPublishedProcedureSearchCriteria().BuildExpression(), new ActionHistoryMethodTemplateSearchCriteria().BuildExpression(),
                    new ActionHistoryUserDefinedSearchCriteria().BuildExpression(), new ActionHistorySignaturesConfigSearchCriteria().BuildExpression(),
                    new ActionHistoryPredictionModelSearchCriteria().BuildExpression()));
            }
        }
    }

    public class MigrationTests
    {
        /// <summary>
        /// Finds every concrete DbMigration in the data assembly and creates each through its
        /// parameterless constructor. Sorting Ids ordinally puts them in creation order, because
        /// each Id starts with a fixed-width digit stamp.
        /// </summary>
        private static List<IMigrationMetadata> Migrations() =>
            typeof(DatabaseContext).Assembly.GetTypes()
                .Where(t => typeof(DbMigration).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IMigrationMetadata)Activator.CreateInstance(t))
                .OrderBy(m => m.Id, StringComparer.Ordinal)
                .ToList();

        [Fact]
        public void MigrationsAreUniqueOrderedAndCarryTheirTarget()
        {
            var migrations = Migrations();

            // Adding a migration changes this count and, when it is the newest, the expected last
            // Id below.
            Assert.Equal(11, migrations.Count);
            Assert.Equal(migrations.Count, migrations.Select(m => m.Id).Distinct().Count());
            Assert.Equal("201609121235500_Solrato8K1_0", migrations.First().Id);
            Assert.Equal("202401250956105_NewProfilesUpdatedMachineLearning", migrations.Last().Id);
            Assert.All(migrations, m =>
            {
                // Fifteen digits then an underscore, which is what makes the ordinal sort
                // chronological.
                Assert.Matches(@"^\d{15}_", m.Id);
                // Target holds the model snapshot, so an empty one would break later model
                // comparisons.
                Assert.False(string.IsNullOrEmpty(m.Target));
            });
        }

        [Fact]
        public void PublishedProcedureCopiesTheOldFeatureLinksBeforeDroppingTheirTables()
        {
            var migration = new Solrato.Platform20.DAL.Data.Migrations.PublishedProcedure();
            // Its SQL scripts are not in this build, so its last step throws; the steps before it are recorded.
            Record.Exception(() => migration.Up());
            // Operations is non-public on DbMigration, so it is read through reflection; it holds
            // every operation Up queued, in call order.
            var operations = ((IEnumerable<MigrationOperation>)typeof(DbMigration).GetProperty("Operations", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(migration)).ToList();
            // Index of the drop for dbo.table, or -1 when the migration never drops it.
            int Drop(string table) => operations.FindIndex(o => (o as DropTableOperation)?.Name == "dbo." + table);
            // The trailing spaces force whole table names: "from dbo.FEATUREEVALUATION " does not
            // match SQL reading from dbo.FEATUREEVALUATIONTEMPLATE.
            int Copy(string into, string from) => operations.FindIndex(o => o is SqlOperation s && s.Sql.Contains("into dbo." + into + " ") && s.Sql.Contains("from dbo." + from + " "));

            // The copy must exist (index 0 or more) and come before the drop; a missing drop gives
            // the range 0 to -1, which nothing satisfies.
            Assert.InRange(Copy("FeatureToEvaluationDataMap", "FEATUREEVALUATION"), 0, Drop("FEATUREEVALUATION"));
            Assert.InRange(Copy("FeatureToEvaluationTemplateMap", "FEATUREEVALUATIONTEMPLATE"), 0, Drop("FEATUREEVALUATIONTEMPLATE"));
        }
    }

    public class PredicateTests
    {
        /// <summary>
        /// Each row differs from "Assay A" in one respect: event type, published flag, or name.
        /// </summary>
        private static readonly List<ActionHistoryFolder> Rows = new List<ActionHistoryFolder>
        {
            new ActionHistoryFolder { Name = "Assay A", EventType = ActionHistoryEventType.Created },
            new ActionHistoryFolder { Name = "Assay B", EventType = ActionHistoryEventType.Deleted },
            new ActionHistoryFolder { Name = "Assay C", EventType = ActionHistoryEventType.Created, IsPublished = true },
            new ActionHistoryFolder { Name = "Other", EventType = ActionHistoryEventType.Created },
        };

        /// <summary>
        /// Compiles the criteria's expression and runs it over the rows in memory, returning
        /// matching names in row order.
        /// </summary>
        private static string[] Filter(ActionHistoryFolderSearchCriteria criteria) =>
            Rows.Where(criteria.BuildExpression().Expression.Compile()).Select(r => r.Name).ToArray();

        [Fact]
        public void SelectedCriteriaJoinWithAndAcrossGroupsAndOrWithin()
        {
            var criteria = new ActionHistoryFolderSearchCriteria
            {
                IsFolderCriteriaIncluded = true,
                IsEventCriteriaCreatedIncluded = true,
                IsNormalFolderCriteriaIncluded = true,
                IsNameCriteriaIncluded = true
            };
            criteria.NameCriteria.Data = "Assay";

            // Created, normal folders and a name of "Assay" together leave A: B was deleted, C is
            // published and Other fails the name.
            Assert.Equal(new[] { "Assay A" }, Filter(criteria));

            criteria.IsEventCriteriaDeletedIncluded = true;
            criteria.IsPublishedFolderCriteriaIncluded = true;
            // Adding Deleted and Published widens the event and folder-type groups, letting B and
            // C in, while the name still keeps Other out.
            Assert.Equal(new[] { "Assay A", "Assay B", "Assay C" }, Filter(criteria));

            criteria.IsEnabled = false;
            // A disabled criteria keeps nothing, even with every group selected.
            Assert.Empty(Filter(criteria));
        }

        [Fact]
        public void EvaluationHistory_ServiceTypeAlone_KeepsServiceRecords()
        {
            var rows = new[]
            {
                new ActionHistoryEvaluation { Name = "Normal", EventType = ActionHistoryEventType.Created },
                new ActionHistoryEvaluation { Name = "Service", EventType = ActionHistoryEventType.Created, IsServiceModeRequired = true },
                new ActionHistoryEvaluation { Name = "Regulated", EventType = ActionHistoryEventType.Created, IsGxpMode = true },
            };
            var criteria = new ActionHistoryEvaluationSearchCriteria
            {
                IsEvaluationCriteriaIncluded = true,
                IsEventCriteriaCreatedIncluded = true,
                IsTypeServiceEvaluationCriteriaIncluded = true
            };

            // Only the service type is selected, so the row needing service mode stays and both
            // the normal and the regulated rows are dropped.
            Assert.Equal(new[] { "Service" }, rows.Where(criteria.BuildExpression().Expression.Compile()).Select(r => r.Name).ToArray());
        }

        [Fact]
        public void ActivityHistoryDateFilter_SingleDay_KeepsTheWholeDay()
        {
            // Midnight of the day, at the local offset, since the DateTime has unspecified kind.
            var day = new DateTimeOffset(new DateTime(2024, 3, 5));
            var criteria = new ActivityHistorySearchCriteria();
            criteria.DateCriteria.Selected = true;
            // Start and end are the same day, so the range must stretch to cover all of it.
            criteria.DateCriteria.Data = new DoubleDate(day, day);
            var filter = criteria.DateCriteria.Predicate.Expression.Compile();

            // Mid-afternoon of that day is kept; the next midnight and the minute before midnight
            // fall outside.
            Assert.True(filter(new ActivityHistory { StartDate = day.AddHours(15) }));
            Assert.False(filter(new ActivityHistory { StartDate = day.AddDays(1) }));
            Assert.False(filter(new ActivityHistory { StartDate = day.AddMinutes(-1) }));
        }
    }

    public class ServiceRuleTests
    {
        /// <summary>
        /// Effective date is relative to now: negative days are already in effect, positive ones
        /// still to come.
        /// </summary>
        private static PublishedVersion Version(int number, int effectiveDays, PublishedStatus status = PublishedStatus.None) =>
            new PublishedVersion { VersionNumber = number, EffectiveDate = DateTimeOffset.Now.AddDays(effectiveDays), Status = status };

        [Fact]
        public void DisplayStatusMarksNewestEffectiveVersionActive()
        {
            // Version 2 is the newest already in effect, so it is Active; 1 is older and Inactive;
            // 3 is in the future and Pending.
            var versions = new List<PublishedVersion> { Version(1, -5), Version(2, -1), Version(3, 3) };

            PublishedProcedureService.SetPublishedVersionDisplayStatus(versions);

            Assert.Equal(new[] { PublishedVersionStatus.Inactive, PublishedVersionStatus.Active, PublishedVersionStatus.Pending },
                versions.Select(v => v.PublishedVersionStatus).ToArray());
        }

        [Fact]
        public void DisplayStatusWithdrawsCancelledVersionAndOlderOnes()
        {
            // The cancelled version 2 shows as Withdrawn; 1 stays Inactive and the future 3 stays
            // Pending.
            var versions = new List<PublishedVersion> { Version(1, -5), Version(2, -3, PublishedStatus.Cancelled), Version(3, 4) };

            PublishedProcedureService.SetPublishedVersionDisplayStatus(versions);

            Assert.Equal(new[] { PublishedVersionStatus.Inactive, PublishedVersionStatus.Withdrawn, PublishedVersionStatus.Pending },
                versions.Select(v => v.PublishedVersionStatus).ToArray());
        }

        [Fact]
        public void DraftSavedAgain_HoldsExactlyTheModelFeatures()
        {
            var kept = new FeatureForEvaluation { FeatureId = Guid.NewGuid() };
            var removed = new FeatureForEvaluation { FeatureId = Guid.NewGuid() };
            var evaluation = new Evaluation { EvaluationId = Guid.NewGuid(), EvaluationData = new EvaluationData() };
            evaluation.EvaluationData.Features.Add(kept);
            evaluation.EvaluationData.Features.Add(removed);
            var model = new EvaluationVersionModel(evaluation);

            model.Features.Remove(removed);
            // Saving writes the model's feature list back, so the feature removed from the model
            // also leaves the evaluation's data.
            model.PrepareForSave(false);

            Assert.Equal(new[] { kept }, evaluation.EvaluationData.Features.ToArray());
        }

        /// <summary>
        /// A DbSet whose IQueryable members come from an array, so service queries over it run as
        /// LINQ to Objects with no database.
        /// </summary>
        private class InMemorySet<T> : DbSet<T>, IQueryable<T> where T : class
        {
            private readonly IQueryable<T> _items;
            public InMemorySet(params T[] items) { _items = items.AsQueryable(); }
            System.Linq.Expressions.Expression IQueryable.Expression => _items.Expression;
            Type IQueryable.ElementType => _items.ElementType;
            IQueryProvider IQueryable.Provider => _items.Provider;
            IEnumerator<T> IEnumerable<T>.GetEnumerator() => _items.GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _items.GetEnumerator();
        }

        /// <summary>
        /// Lets the test build the service around a context it supplies.
        /// </summary>
        private class TemplateService : EvaluationTemplateService
        {
            public TemplateService(DatabaseContext context) : base(context) { }
        }

        [Fact]
        public void TemplateVersionFeatures_AreThoseOfThatVersionOnly()
        {
            var templateId = Guid.NewGuid();
            var first = new EvaluationTemplateVersion { EvaluationTemplateVersionId = Guid.NewGuid(), EvaluationTemplateId = templateId };
            var second = new EvaluationTemplateVersion { EvaluationTemplateVersionId = Guid.NewGuid(), EvaluationTemplateId = templateId };
            var ofFirst = new FeatureForEvaluation { FeatureId = Guid.NewGuid() };
            var ofSecond = new FeatureForEvaluation { FeatureId = Guid.NewGuid() };
            ofFirst.EvaluationTemplateVersions.Add(first);
            ofSecond.EvaluationTemplateVersions.Add(second);
            // An uninitialized context with no connection; only the set assigned next can be used.
            var context = (DatabaseContext)FormatterServices.GetUninitializedObject(typeof(DatabaseContext));
            // Each feature links to just one of the two versions of the same template, so the
            // lookup must filter by version, not by template.
            context.FeatureForEvaluation = new InMemorySet<FeatureForEvaluation>(ofFirst, ofSecond);

            Assert.Equal(new[] { ofSecond }, new TemplateService(context).GetFeaturesOfEvaluationTemplateVersion(second).ToArray());
        }

        [Theory]
        [InlineData(MethodTemplateType.Mdl, RunTypeEnumeration.Mdl)]
        [InlineData(MethodTemplateType.MethodRun, RunTypeEnumeration.MethodBuilder)]
        [InlineData(MethodTemplateType.Tool, RunTypeEnumeration.ToolDriver)]
        [InlineData(MethodTemplateType.Other, RunTypeEnumeration.ToolDriver)]
        public void RunTypeFollowsMethodTemplateType(MethodTemplateType templateType, RunTypeEnumeration expected)
        {
            // Tool and Other both map to ToolDriver, as the last two data rows show.
            Assert.Equal(expected, RunService.GetRunTypeEnumeration(templateType));
        }

        [Fact]
        public void KnownDatabaseFailuresAreTranslated()
        {
            // DbUpdateConcurrencyException derives from DbUpdateException, yet it maps to its own
            // exception type rather than the general update failure.
            Assert.Throws<DatabaseConcurrencyException>(() =>
                ContextExceptionHandling.CatchKnownExceptions(() => throw new DbUpdateConcurrencyException()));
            Assert.Throws<DatabaseUpdateFailedException>(() =>
                ContextExceptionHandling.CatchKnownExceptions(() => throw new DbUpdateException()));
            // Exceptions that are not known database failures come out with their type unchanged.
            Assert.Throws<InvalidOperationException>(() =>
                ContextExceptionHandling.CatchKnownExceptions(() => throw new InvalidOperationException()));
        }
    }
}
