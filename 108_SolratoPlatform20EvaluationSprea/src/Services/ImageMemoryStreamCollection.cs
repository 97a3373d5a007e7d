/*
 * A list of image memory streams built from any sequence of streams. It is what the batch
 * functions given to CreateImages return.
 */
using System.Collections.Generic;
using System.IO;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    public class ImageMemoryStreamCollection : List<MemoryStream>
    {
        public ImageMemoryStreamCollection(IEnumerable<MemoryStream> collection) : base(collection)
        {
        }
    }
}
