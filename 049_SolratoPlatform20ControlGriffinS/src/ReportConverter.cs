/*
 * Converts report data into the ReportData* types, copying names and values. It recurses through
 * nested folders so the whole tree is converted, and RunSessionProxy uses it when it relays tool
 * report updates.
 */
using Solrato.API.Griffin.Contracts;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.GriffinServices
{
    internal static class ReportConverter
    {
        /// <summary>
        /// Only Boolean and String have their own mapping; every other value type becomes Double.
        /// </summary>
        public static ReportDataValueType ConvertReportValueType(ReportValueType valueType)
        {
            switch (valueType)
            {
                case ReportValueType.Boolean:
                    return ReportDataValueType.Boolean;
                case ReportValueType.String:
                    return ReportDataValueType.String;
                default:
                    return ReportDataValueType.Double;
            }
        }

        public static ReportDataValue ConvertReportValue(ReportValue source)
        {
            return new ReportDataValue { Name = source.Name, 
                Value = source.Value, 
                ValueType = ConvertReportValueType(source.ValueType) };
        }

        /// <summary>
        /// Values are copied before subfolders, and each subfolder is converted recursively, so the
        /// depth of the result matches the source.
        /// </summary>
        public static ReportDataFolder ConvertReportFolder(ReportFolder source)
        {
            var folder = new ReportDataFolder { Name = source.Name };
            foreach (var value in source.Values)
            {
                folder.Values.Add(ConvertReportValue(value));
            }

            foreach (var reportFolder in source.Folders)
            {
                folder.Folders.Add(ConvertReportFolder(reportFolder));
            }

            return folder;
        }
    }
}
