/*
 * Groups one procedure's identity with the list of its versions.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class PublishedProcedure
    {
        public PublishedProcedureInformation Info { get; set; }
        public List<PublishedProcedureVersion> Versions { get; set; }
    }

}
