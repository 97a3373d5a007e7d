/*
 * Tests the evaluation data manager and the report point generator. A security handler points the
 * manager at a connection string that cannot be reached, so opening an evaluation meets a lost
 * connection. The unsaved-changes check is reached through reflection on a private static method.
 * The generator is run on a straight-line curve with no injections, so every definition is placed
 * relative to the cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.SecurityManagement.Navigation;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.Services;
using Solrato.Platform20.Evaluation.Services.ReportPointGeneration;
using Xunit;

namespace Solrato.Tests.EvaluationServices
{
    public class EvaluationServicesTests
    {
        /// <summary>
        /// Port 1 on the local machine with a 2 s connect timeout, so the open attempt fails
        /// quickly instead of waiting.
        /// </summary>
        private const string UnreachableDatabase = "Data Source=127.0.0.1,1;Initial Catalog=Insight;Connect Timeout=2";

        /// <summary>
        /// No user, no roles and not GxP; only the alias and the connection string carry values the
        /// manager uses here.
        /// </summary>
        private sealed class TestSecurityHandler : ISecurityHandler
        {
            public IUser CurrentUser => null;
            public IEnumerable<string> UserRoles => new string[0];
            public bool IsUserInRole(string role) => false;
            public bool IsGxP => false;
            public bool ProceedAllowed => true;
            public IVersion Version => null;
            public INavigator Navigator => null;
            public string DatabaseAlias => "Insight";
            public string DatabaseConnectionString => UnreachableDatabase;
            public DbVersionModel GetExpectedDbVersionModel() => null;
        }

        private static EvaluationDataManager CreateManager()
        {
            // Only the service factory, report point generator, progress service and security
            // handler are real; every other dependency is null or empty.
            return new EvaluationDataManager(null, new EvaluationServiceFactory(), null, new ReportPointGenerator(), null,
                new ProgressService(), new TestSecurityHandler(), null, null, string.Empty, false, null);
        }

        // EvaluationDataManager's own unsaved-changes comparison: saved definition against the current entity.
        private static bool HasUnsavedChanges(EvaluationVersionModel evaluation, EvaluationEntityRoot root)
        {
            // If the method is renamed or made non-static, GetMethod returns null and Invoke fails
            // with a NullReferenceException.
            var method = typeof(EvaluationDataManager).GetMethod("HasUnsavedChanges", BindingFlags.NonPublic | BindingFlags.Static);
            return (bool)method.Invoke(null, new object[] { evaluation, root });
        }

        [Fact]
        public void UnsavedChanges_FollowTheDifferenceBetweenSavedDefinitionAndCurrentEntity()
        {
            var runId = Guid.NewGuid();
            var root = new EvaluationEntityRoot { EvaluationEntity = new EvaluationEntity { Name = "Kinetics", RunOrder = new List<Guid> { runId } } };
            var saved = new EvaluationVersionModel(new Evaluation { Name = "Kinetics" })
            {
                // The saved definition is the XML of this same root, so both sides start
                // identical.
                Definition = EvaluationEntityVersionConverter.GetEvaluationEntityXmlFrom(root)
            };

            Assert.False(HasUnsavedChanges(saved, root));

            // Putting a new run id at the front of the run order is enough to count as a change.
            root.EvaluationEntity.RunOrder.Insert(0, Guid.NewGuid());
            Assert.True(HasUnsavedChanges(saved, root));
        }

        [Fact]
        public void OpenAgainstLostDatabase_EndsInLostConnection_AndLeavesNothingToSave()
        {
            using (var manager = CreateManager())
            {
                // The failed open must leave the manager empty: no evaluation id, nothing unsaved,
                // and Save returning false.
                Assert.Throws<DatabaseLostConnectionException>(() => manager.OpenEvaluation(Guid.NewGuid()));

                Assert.Equal(Guid.Empty, manager.EvaluationId);
                Assert.False(manager.HasUnsavedChanges());
                Assert.False(manager.Save());
            }
        }

        [Fact]
        public void ReportPointsRelativeToCycle_AreOrderedAndMeasuredFromTheBaseline()
        {
            // y = 100 + 2x over 0 to 100 s. The line is straight, so each expected value follows
            // from the point's time.
            var x = Enumerable.Range(0, 101).Select(i => (float)i).ToArray();
            var y = x.Select(v => 100.0 + 2.0 * v).ToArray();
            // Sits 200 s after the start on a 100 s curve, so it yields no point.
            var outOfRange = new ReportPointDefinitionModel("Late", 200, 4, false, InjectionDataModelType.None, NamedSubInjectionType.None, RelativePosition.AfterStart, "");
            var generator = new ReportPointGenerator
            {
                ReportPointDefinitions = new ReportPointDefinitionsModel(new[]
                {
                    new ReportPointDefinitionModel("Stability", 20, 4, false, InjectionDataModelType.None, NamedSubInjectionType.None, RelativePosition.BeforeEnd, ""),
                    new ReportPointDefinitionModel("Baseline", 10, 4, true, InjectionDataModelType.None, NamedSubInjectionType.None, RelativePosition.AfterStart, ""),
                    outOfRange
                })
            };

            var points = generator.Execute(Enumerable.Empty<IInjectionModel>(), new XyValues(x, y));

            // The points come out ordered by time: Baseline at 10 s, then Stability at 80 s.
            Assert.Equal(new[] { "Baseline", "Stability" }, points.Select(p => p.ReportPointType));
            Assert.Equal(80, points[1].Time, 3);
            // 100 + 2 × 80 = 260; minus the baseline response 100 + 2 × 10 = 120 gives the
            // relative 140.
            Assert.Equal(260, points[1].AbsoluteResponse.Value, 3);
            Assert.Equal(140, points[1].RelativeResponse.Value, 3);
            // The baseline is measured against itself, so its relative response is 0.
            Assert.Equal(0, points[0].RelativeResponse.Value, 3);
            // Counted as used even though it produced no point.
            Assert.True(outOfRange.IsUsed);
        }
    }
}
