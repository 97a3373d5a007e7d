/*
 * Lists the kinds of element a dashboard can show, from thumbnails and charts to tables and
 * classifications. Each value is a data contract enum member and carries the project's known-type
 * attribute.
 */
using System.Runtime.Serialization;

using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    [DataContractAwareType]
    public enum DashboardElementType
    {
        /// <summary>
        /// EnumMember without an explicit Value serializes under the member name, so renaming a
        /// member changes its serialized form.
        /// </summary>
        [IsDataContractKnownType]
        [EnumMember]
        Thumbnail,
        [IsDataContractKnownType]
        [EnumMember]
        Chart,
        [IsDataContractKnownType]
        [EnumMember]
        Plot,
        [IsDataContractKnownType]
        [EnumMember]
        Parameter,
        [IsDataContractKnownType]
        [EnumMember]
        Table,
        [IsDataContractKnownType]
        [EnumMember]
        BinChart,
        [IsDataContractKnownType]
        [EnumMember]
        HeatMap,
        [IsDataContractKnownType]
        [EnumMember]
        Classification,
        [IsDataContractKnownType]
        [EnumMember]
        ResultTable
    }
}
