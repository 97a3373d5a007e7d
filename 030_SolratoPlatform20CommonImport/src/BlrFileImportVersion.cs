/*
 * Holds the import version as a public static string field.
 */
using Solrato.Platform20.Common.Import.Parsers;

namespace Solrato.Platform20.Common.Import
{
    internal class BlrFileImportVersion
    {
        public static string Version = "4";
    }
}
