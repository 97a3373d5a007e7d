/*
 * Looks up t-distribution factors in a tab-delimited table embedded as an assembly resource. The
 * header row names one column per confidence interval. Each later row gives a degree of freedom
 * followed by one factor per column, and the reader fills one collection per column. A lookup
 * reads and parses the whole resource, picks the collection whose header equals the requested
 * interval, and returns either the exact factor or a straight-line interpolation between
 * neighbouring rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    /// <summary>
    /// One cell of the table: a degree of freedom and its factor for one confidence interval
    /// column.
    /// </summary>
    internal class DistributionData
    {
        internal int DegreeOfFreedom;
        internal double DistributionFactor;

        internal DistributionData(int degreeOfFreedom, double distributionFactor)
        {
            DegreeOfFreedom = degreeOfFreedom;
            DistributionFactor = distributionFactor;
        }
    }

    internal class DistributionDataCollection
    {
        private readonly List<DistributionData> _dataCollection;
        internal readonly string ConfidenceInterval;

        internal DistributionDataCollection(string confidenceInterval)
        {
            _dataCollection = new List<DistributionData>();
            ConfidenceInterval = confidenceInterval;
        }

        internal void Add(DistributionData data)
        {
            _dataCollection.Add(data);
        }

        /// <summary>
        /// An exact row wins. Otherwise the last row below and the first row above are joined by a
        /// straight line. For example, rows (10, 3.0) and (20, 2.0) give a slope of -0.1 and an
        /// intercept of 4.0, and so 2.6 for 14 degrees. Above the largest row, the largest row's
        /// factor is returned. Below the smallest row, Last throws because no smaller row exists.
        /// Rows must be in ascending degree order for the right neighbours to be picked.
        /// </summary>
        internal double CalculateDistributionFactor(int degreesOfFreedom)
        {
            var distribution =
                _dataCollection.FirstOrDefault(d => d.DegreeOfFreedom == degreesOfFreedom);
            if (distribution != null)
                return distribution.DistributionFactor;

            var smallerDataPoint = _dataCollection.Last(d => d.DegreeOfFreedom < degreesOfFreedom);

            var largerDataPoint = _dataCollection
                .FirstOrDefault(d => d.DegreeOfFreedom > degreesOfFreedom);

            if (largerDataPoint == null)
                return smallerDataPoint.DistributionFactor;

            var slope = (largerDataPoint.DistributionFactor - smallerDataPoint.DistributionFactor) /
                        (largerDataPoint.DegreeOfFreedom - smallerDataPoint.DegreeOfFreedom);
            var yIntercept = largerDataPoint.DistributionFactor - slope * largerDataPoint.DegreeOfFreedom;

            return slope * degreesOfFreedom + yIntercept;
        }

        internal static List<DistributionDataCollection> ReadDistributionDelimitedFile(Stream stream)
        {
            var allDistributions = new List<DistributionDataCollection>();
            using (var reader = new StreamReader(stream))
            {
                var line = reader.ReadLine();

                // An empty resource gives no collections, so the lookup returns NaN.
                if (line == null)
                    return new List<DistributionDataCollection>();
                var seperator = new[] {'\t'};
                var header = line.Split(seperator, StringSplitOptions.RemoveEmptyEntries).ToList();
                // The first header field labels the degree column and is skipped; every other
                // field becomes one collection's interval name.
                foreach (var data in header.GetRange(1, header.Count - 1))
                    allDistributions.Add(new DistributionDataCollection(data));

                while ((line = reader.ReadLine()) != null)
                {
                    var data = line.Split(seperator, StringSplitOptions.RemoveEmptyEntries);

                    for (var i = 1; i < data.Length; i++)
                    {
                        var degreeOfFreedom = int.Parse(data[0], CultureInfo.InvariantCulture);
                        var distributionFactor = double.Parse(data[i], CultureInfo.InvariantCulture);
                        // Field i goes to collection i - 1, matching the skipped first header
                        // field.
                        allDistributions[i - 1].Add(
                            new DistributionData(degreeOfFreedom, distributionFactor));
                    }
                }
            }

            return allDistributions;
        }
    }

    internal class TDistribution
    {
        internal static double CalculateDistributionFactor(int degreesOfFreedom, string confidenceInterval)
        {
            var currentDistribution = DistributionDataCollection
                .ReadDistributionDelimitedFile(GetPredefinedFilename())
                .FirstOrDefault(d => d.ConfidenceInterval.Equals(confidenceInterval));

            // The result is NaN when the requested interval matches no header exactly.
            return currentDistribution?.CalculateDistributionFactor(degreesOfFreedom) ?? Double.NaN;
        }

        private static Stream GetPredefinedFilename()
        {
            var assembly = Assembly.GetExecutingAssembly();
            const string filename = 
                "Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.T-distribution table.txt";
            // The resource name is the namespace-qualified file name; a name that matches no
            // embedded resource gives a null stream.
            var stream = assembly.GetManifestResourceStream(filename);

            return stream;
        }
    }
}
