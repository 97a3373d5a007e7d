/*
 * Collects the values stored under exactly this key in every curve's metadata of a cycle. Returns
 * their one shared value, or null when none exist or they differ.
 */
using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal static class CycleExtensions
    {
        public static string SingleOrDefaultMetadataValue(this Cycle cycle, string key)
        {
            var values = cycle.Curves.SelectMany(c => c.CurveMetaDataCollection).Where(k => string.Equals(key, k.Key, StringComparison.Ordinal)).Select(k => k.Value).Distinct().ToArray();
            return values.Length == 1 ? values.First() : null;
        }
    }
}
