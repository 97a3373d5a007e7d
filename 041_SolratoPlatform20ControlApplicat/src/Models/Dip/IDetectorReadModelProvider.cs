/*
 * Contract that returns a list of DipDetectorReadModel; the suppression of CA1024 keeps it a
 * method rather than a property.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.ApplicationManagement.Models.Dip;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public interface IDetectorReadModelProvider
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        List<DipDetectorReadModel> GetDetectorReadModels();
    }
}
