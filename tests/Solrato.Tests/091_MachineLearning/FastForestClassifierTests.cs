/*
 * Tests the fast forest classifier built from its factories with in-memory stores for training
 * points and models. One test trains on 80 random points plus one with a NaN feature. It then
 * checks what was stored and the labels predicted for two clear inputs, while an input with an
 * infinite feature gets no output. The other test exports a point store to byte arrays, imports
 * them into a new store, and checks that the labels and features come back the same.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Xunit;

namespace Solrato.Tests.MachineLearning
{
    /// <summary>
    /// The fast forest classifier as the evaluation's screening steps build it: memory based training
    /// points and models, trained on points made here and asked for predictions.
    /// </summary>
    public class FastForestClassifierTests
    {
        // Label 0 is true for a large first feature, label 1 for a large second one.
        static List<ITrainInput> Points()
        {
            // The fixed seed 7 makes every call return the same 80 points, which the export test
            // relies on to rebuild its expected list.
            var random = new Random(7);
            return Enumerable.Range(0, 80).Select(i =>
            {
                float a = (float)random.NextDouble(), b = (float)random.NextDouble();
                // Each label is a threshold at 0.5 on its own feature, so a point (0.9, 0.2) gets
                // the labels true, false.
                return TrainInputFactory.Create(new[] { a > 0.5f, b > 0.5f }, new[] { a, b });
            }).ToList();
        }

        [Fact]
        public async Task TrainedClassifierPredictsEachLabelAndSkipsInvalidInputs()
        {
            var trainInputs = TrainInputProviderFactory.CreateMemoryBased();
            var models = ModelProviderFactory.CreateMemoryBased();
            IClassifier classifier = FastForestClassifierFactory.Create(trainInputs, models, new Progress<double>());

            var points = Points();
            // An 81st point with a NaN feature. Only 80 are stored after training, so this point
            // is expected to be dropped.
            points.Add(TrainInputFactory.Create(new[] { true, true }, new[] { float.NaN, 1f }));
            await classifier.Train(points);

            Assert.Equal(80, (await trainInputs.ReadAllDataPoints()).Count);
            // After training on two labels, the model store is expected to hold exactly 4 entries.
            Assert.Equal(4, models.Count);

            var outputs = await classifier.Predict(new[]
            {
                PredictInputFactory.Create(PredictKeyFactory.CreateIntegerKey(1), new[] { 0.95f, 0.05f }),
                PredictInputFactory.Create(PredictKeyFactory.CreateIntegerKey(2), new[] { 0.05f, 0.95f }),
                PredictInputFactory.Create(PredictKeyFactory.CreateIntegerKey(3), new[] { float.PositiveInfinity, 0.5f })
            });

            // Three inputs give only two outputs, because the input with an infinite feature gets
            // no prediction.
            Assert.Equal(2, outputs.Count);
            // Outputs are matched by key, not by position. A newly made integer key must equal the
            // one returned for the same number.
            Assert.Equal(new[] { true, false }, outputs.Single(o => o.Key.Equals(PredictKeyFactory.CreateIntegerKey(1))).PredictedLabels);
            Assert.Equal(new[] { false, true }, outputs.Single(o => o.Key.Equals(PredictKeyFactory.CreateIntegerKey(2))).PredictedLabels);
        }

        [Fact]
        public async Task TrainingPointsSurviveExportAndImport()
        {
            var provider = TrainInputProviderFactory.CreateMemoryBased();
            // Points are added in two batches. The export must keep both batches, in order, for
            // the comparison below.
            await provider.AddDataPoints(Points().Take(3));
            await provider.AddDataPoints(Points().Skip(3).Take(2));

            var copy = TrainInputProviderFactory.CreateMemoryBased();
            copy.AssignByteArrays(provider.ToByteArrays());

            // Points() is called again and, through the fixed seed, gives the same first five
            // points that were stored.
            var expected = Points().Take(5).ToList();
            var actual = await copy.ReadAllDataPoints();
            Assert.Equal(expected.Select(p => p.Labels), actual.Select(p => p.Labels));
            Assert.Equal(expected.Select(p => p.Features), actual.Select(p => p.Features));
        }
    }
}
