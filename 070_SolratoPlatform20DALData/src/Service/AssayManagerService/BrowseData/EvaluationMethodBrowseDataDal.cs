using System;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService.BrowseData
{
    /// <summary>
    ///     Stores the data used when browsing evaluation methods.
    /// </summary>
    public class EvaluationMethodBrowseDataDal : BrowseDataDalBase, IBrowseDataItemDal
    {
        /// <summary>
        /// Exposes the base Id through the interface, so IBrowseDataItemDal.Id always equals
        /// EvaluationMethodId.
        /// </summary>
        Guid IBrowseDataItemDal.Id => EvaluationMethodId;

        /// <summary>
        ///     Gets or sets the unique evaluation method identifier.
        /// </summary>
        /// <value>
        ///     The evaluation method's unique identifier.
        /// </value>
        public Guid EvaluationMethodId
        {
            get { return Id; }
            set { Id = value; }
        }
    }
}
