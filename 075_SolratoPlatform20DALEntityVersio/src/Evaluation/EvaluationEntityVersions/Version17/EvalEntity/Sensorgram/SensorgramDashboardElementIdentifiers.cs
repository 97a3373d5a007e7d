/*
 * Holds three constant dashboard element ids; const strings are copied into calling assemblies at
 * compile time, so changing one means recompiling those callers.
 */
using System;

// ReSharper disable CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram
{
    public static class SensorgramDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "SensorgramThumbnails";
        public const string ChartDashboardElementId = "SensorgramChart";
        public const string TableDashboardElementId = "SensorgramTable";
    }
}
