/*
 * Checks that ShallowClone on the version 9 and version 10 KineticsAffinity SeriesEntity types
 * hands back a clone whose SampleCurves is the very same object as the source's. Both versions are
 * built and checked side by side in one test.
 */
using System.Collections.Generic;
using Xunit;
using V9 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity;
using V10 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity;

namespace Solrato.Tests.EntityVersion
{
    public class OldSeriesEntityTests
    {
        [Fact]
        public void ShallowClone_SharesTheSampleCurves()
        {
            // FitCollection and ConstantRmaxCollection are set to empty lists next to
            // SampleCurves. Only SampleCurves is asserted on.
            var series9 = new V9.Settings.SeriesEntity { SampleCurves = new V9.Settings.SampleCurveCollectionEntity(), FitCollection = new List<V9.FitModels.FitEntity>(), ConstantRmaxCollection = new List<V9.Settings.ConstantRmaxEntity>() };
            var series10 = new V10.Settings.SeriesEntity { SampleCurves = new V10.Settings.SampleCurveCollectionEntity(), FitCollection = new List<V10.FitModels.FitEntity>(), ConstantRmaxCollection = new List<V10.Settings.ConstantRmaxEntity>() };

            // Assert.Same checks reference identity, so a clone that copied the collection would
            // fail here even though the collection is empty.
            Assert.Same(series9.SampleCurves, ((V9.Settings.SeriesEntity)series9.ShallowClone()).SampleCurves);
            Assert.Same(series10.SampleCurves, ((V10.Settings.SeriesEntity)series10.ShallowClone()).SampleCurves);
        }
    }
}
