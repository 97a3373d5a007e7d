/*
 * Each test builds the object graph of one old version directly in code, runs a single converter
 * step or the 1.1-to-2.0 model mapper, and then pulls the matching node out of the result to check
 * one rule. The 7-to-8 and 14-to-15 tests place a single plot or sensorgram as the only child of
 * an evaluation root. The lookups use OfType and Single, so a conversion that drops or duplicates
 * that child fails the test. The 1.1 test maps an evaluation record that carries separate creator
 * and modifier users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version14To15;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version7To8;
using Xunit;
using E14 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity;
using E14Alignments = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using E15 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity;
using E7 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity;
using E8 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity;
using Old11 = Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models;

namespace Solrato.Tests.EntityConversion
{
    /// <summary>
    /// Single upgrade steps keep what the saved evaluation holds.
    /// </summary>
    public class UpgradeStepTests
    {
        [Fact]
        public void Version7To8_BlankSubtractionTableWithoutRows_IsUpgraded()
        {
            // Rows is never set on this version-7 table, only SelectedRow. The converted table is
            // expected to keep Rows null, so the step must cope with a missing row list without
            // failing or inventing rows.
            var table = new E7.Plot.ReportPointAdjustment.BlankSubtractionTableEntity { SelectedRow = 0 };
            var plot = new E7.Plot.PlotEntity
            {
                ReportPointAdjustment = new E7.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity
                {
                    BlankSubtractionEntity = new E7.Plot.ReportPointAdjustment.BlankSubtractionEntity { BlankSubtractionTableEntity = table }
                }
            };
            // The plot is the only child, so the lookup below can use Single on the version-8 plot
            // type.
            var root = new E7.EvaluationEntityRoot { EvaluationEntity = new E7.EvaluationEntity { Children = new List<E7.EvaluationCommon.ItemEntityBase> { plot } } };

            // Convert takes a version-7 root and returns a version-8 root; this runs one step
            // only, not a chain of steps.
            var converted = new EvaluationEntityConverterVersion7To8().Convert(root);

            // The child comes back as the version-8 PlotEntity type; OfType would skip it if the
            // converter produced a different type.
            var convertedTable = converted.EvaluationEntity.Children.OfType<E8.Plot.PlotEntity>().Single().ReportPointAdjustment.BlankSubtractionEntity.BlankSubtractionTableEntity;
            Assert.Null(convertedTable.Rows);
        }

        [Fact]
        public void Version14To15_NormalizeZeroGetsTheZeroDefault_NotACopyOfTheNormalizeAlignment()
        {
            // Version 14 has separate Zero and Normalize Y alignments, and all three alignments
            // here use InjectionAlignment. Only Normalize carries a detail entity.
            var alignments = new E14Alignments.AlignmentsEntity
            {
                UseYNormalization = true,
                SelectedXAxisAlignment = new E14Alignments.AlignmentEntity { AlignmentType = E14Alignments.AlignmentType.InjectionAlignment },
                SelectedYAxisAlignmentZero = new E14Alignments.AlignmentEntity { AlignmentType = E14Alignments.AlignmentType.InjectionAlignment },
                SelectedYAxisAlignmentNormalize = new E14Alignments.AlignmentEntity
                {
                    AlignmentType = E14Alignments.AlignmentType.InjectionAlignment,
                    SelectedAlignmentDetailEntity = new E14Alignments.InjectionDetailEntity()
                }
            };
            var sensorgram = new E14.Sensorgram.SensorgramEntity
            {
                GuiState = new E14.Sensorgram.SensorgramGuiStateEntity(),
                ChartTabEntity = new E14.Sensorgram.ChartTabEntity { SensorgramChartEntity = new E14.EvaluationCommon.SensorgramChart.SensorgramChartEntity { AlignmentsEntity = alignments } }
            };
            // Same single-child layout as the version-7 test, with the sensorgram nested down to
            // its chart alignments.
            var root = new E14.EvaluationEntityRoot { EvaluationEntity = new E14.EvaluationEntity { Children = new List<E14.EvaluationCommon.ItemEntityBase> { sensorgram } } };

            var converted = new EvaluationEntityConverterVersion14To15().Convert(root);

            var result = converted.EvaluationEntity.Children.OfType<E15.Sensorgram.SensorgramEntity>().Single().ChartTabEntity.SensorgramChartEntity.AlignmentsEntity;
            // UseYNormalization must be carried over unchanged.
            Assert.True(result.UseYNormalization);
            // The Normalize alignment keeps its own type.
            Assert.Equal(E15.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.InjectionAlignment, result.SelectedYAxisAlignmentNormalize.AlignmentType);
            // NormalizeZero comes out as ReportPointAlignment even though both old Y alignments
            // are InjectionAlignment. That shows it is not copied from Normalize or Zero.
            Assert.Equal(E15.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.ReportPointAlignment, result.SelectedYAxisAlignmentNormalizeZero.AlignmentType);
        }

        [Fact]
        public void EvaluationSavedByVersion11_KeepsItsLastModifier()
        {
            // Creator and modifier are different users, so a mix-up between the two would fail the
            // assertions.
            var creator = new Old11.SolratoUser { UserId = Guid.NewGuid(), IdentityName = @"lab\ann", FullName = "Ann" };
            var modifier = new Old11.SolratoUser { UserId = Guid.NewGuid(), IdentityName = @"lab\bob", FullName = "Bob" };
            // A version-1.1 evaluation record with both users and a version record filled in.
            var old = new Old11.Evaluation
            {
                EvaluationId = Guid.NewGuid(),
                Name = "Kinetics",
                SolratoUserCreatedBy = creator,
                SolratoUserModifiedBy = modifier,
                Version = new Old11.Version { VersionId = Guid.NewGuid(), ProductName = "Insight", Version1 = 1, Version2 = 1 }
            };

            // Map returns a wrapper, and only its EvaluationData is checked.
            var data = new EntityModelsConverter11To20().Map(old).EvaluationData;

            Assert.Equal(creator.UserId, data.SolratoUserCreatedBy.UserId);
            // Comparing tuples checks the modifier's id, identity name and full name in one
            // assertion, and a failure prints both tuples.
            Assert.Equal((modifier.UserId, @"lab\bob", "Bob"), (data.SolratoUserModifiedBy.UserId, data.SolratoUserModifiedBy.IdentityName, data.SolratoUserModifiedBy.FullName));
        }
    }
}
