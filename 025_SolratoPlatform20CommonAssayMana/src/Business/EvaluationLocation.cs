/*
 * Plain data holder that pairs a folder id with a display name and a description.
 */
using System;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public class EvaluationLocation
    {
        public string Name { get; set; }
        public Guid FolderId { get; set; }
        public string Description { get; set; }
    }
}
