/*
 * Writes a tab-separated text dump of affinity points for a set of series to a new file, named
 * with a fresh GUID, in a fixed directory. After a header row, it writes one row per non-null
 * affinity point of each included sample curve. Each row repeats the series group key, the curve
 * key, the Rmax template parameter's Fit and start value expression, and the series' Chi2.
 * Floating-point values are written as Base64 of their raw bytes, so they can be read back bit for
 * bit instead of being rounded by text formatting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit
{
    internal sealed class ParallelFitDebugExport
    {
        public static void ExportAffinityPoints(IEnumerable<SeriesModel> seriesModels)
        {
            using (StreamWriter writer = File.CreateText(@"C:\Temp\" + Guid.NewGuid() + ".txt"))
            {
                writer.Write("GroupKey");
                writer.Write('\t');
                writer.Write("CurveKey");
                writer.Write('\t');
                writer.Write("InjectionIndex");
                writer.Write('\t');
                writer.Write("RmaxFit");
                writer.Write('\t');
                writer.Write("RmaxStartValueExpression");
                writer.Write('\t');
                writer.Write("MolarConcentration");
                writer.Write('\t');
                writer.Write("Response");
                writer.Write('\t');
                writer.Write("Chi2");
                writer.WriteLine();

                foreach (SeriesModel seriesModel in seriesModels)
                {
                    foreach (IKinCurveModel curveModel in seriesModel.AllIncludedSampleCurves)
                    {
                        // Counts positions among all affinity points of the curve, nulls included,
                        // so the index column still matches each point's position in
                        // AffinityPoints even when null points produce no row.
                        int index = 0;

                        foreach (AffinityPoint affinityPoint in curveModel.AffinityPoints)
                        {
                            if (affinityPoint != null)
                            {
                                // First throws if the fit settings have no template parameter
                                // named exactly "Rmax"; the lookup depends only on the series but
                                // is repeated for every point.
                                var rmaxTemplateParameter = seriesModel.CurrentFitModelAffinity.Settings.TemplateParameters.First(t => string.Equals(t.Name, "Rmax", StringComparison.Ordinal));

                                writer.Write(seriesModel.GroupKey);
                                writer.Write('\t');
                                writer.Write(curveModel.CurveKey);
                                writer.Write('\t');
                                writer.Write(index.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                writer.Write('\t');
                                // Fit is formatted with its default ToString, unlike the index,
                                // which uses the invariant culture.
                                writer.Write(rmaxTemplateParameter.Fit.ToString());
                                writer.Write('\t');
                                writer.Write(rmaxTemplateParameter.StartValueExpression);
                                writer.Write('\t');
                                writer.Write(ConvertToBase64(affinityPoint.MolarConcentration));
                                writer.Write('\t');
                                writer.Write(ConvertToBase64(affinityPoint.Response));
                                writer.Write('\t');
                                writer.Write(ConvertToBase64(seriesModel.CurrentFitModelAffinity.Results.Chi2));
                                writer.WriteLine();
                            }

                            ++index;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// There are two overloads because BitConverter.GetBytes yields 8 bytes for a double and 4
        /// for a float, in the machine's byte order; a reader must know each column's type to
        /// decode it.
        /// </summary>
        [Pure]
        private static string ConvertToBase64(double value)
        {
            return Convert.ToBase64String(BitConverter.GetBytes(value));
        }

        [Pure]
        private static string ConvertToBase64(float value)
        {
            return Convert.ToBase64String(BitConverter.GetBytes(value));
        }
    }
}
