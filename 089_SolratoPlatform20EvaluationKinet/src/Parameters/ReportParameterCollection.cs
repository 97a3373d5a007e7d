using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
    /// <summary>
    /// Collection of report parameters.
    /// </summary>
    public class ReportParameterCollection : IEnumerable<ReportParameterItem>
    {
        private ReportParameterCollectionEntity Entity { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportParameterCollection"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public ReportParameterCollection(ReportParameterCollectionEntity entity)
        {
            Entity = entity;
        }

        /// <inheritdoc />
        public IEnumerator<ReportParameterItem> GetEnumerator()
        {
            // New wrappers are created on every enumeration, and Items must be non-null.
            return Entity.Items.Select(r => new ReportParameterItem(r)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
