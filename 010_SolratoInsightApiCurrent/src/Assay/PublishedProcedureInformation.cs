/*
 * Identity of a published procedure: its Guid, display name and folder path segments.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Assay
{
    public sealed class PublishedProcedureInformation
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public IList<string> Path { get; set; }
    }
}
