using System;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public partial class AssayStep
    {
        private Guid _transientUniqueId;

        /// <summary>
        /// Identifies this step instance for the session only; it is not saved, so it is made on
        /// first read (also for deserialized steps, whose constructors do not run).
        /// </summary>
        public Guid TransientUniqueId => _transientUniqueId == Guid.Empty ? (_transientUniqueId = Guid.NewGuid()) : _transientUniqueId;
    }
}
