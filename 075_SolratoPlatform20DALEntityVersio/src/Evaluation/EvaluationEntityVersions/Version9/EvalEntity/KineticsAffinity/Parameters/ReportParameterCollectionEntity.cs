using System.Collections.Generic;
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Parameters
{
    /// <summary>
    /// List of report parameters
    /// </summary>
    public class ReportParameterCollectionEntity
    {
        /// <summary>
        /// Gets or sets list of paramneter
        /// </summary>
        public List<ReportParameterItemEntity> Items { get; set; }

        ///<summary>
        /// Creates a copy of a report parameter collection.
        ///</summary>
        ///<returns>A new report parameter collection.</returns>
        public ReportParameterCollectionEntity Clone()
        {
            // Each item is cloned, so edits to the copy never reach the original items. A null
            // Items throws.
            return new ReportParameterCollectionEntity { Items = Items.ConvertAll(i => i.Clone()) };
        }
    }

    ///<summary>
    ///Instance of report template with properties
    ///</summary>
    public class ReportParameterItemEntity
    {
        /// <summary>
        /// Gets or sets name of the parameter
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets a unit of the parameter
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// Gets or sets the mimimum number of decimal  displayed
        /// </summary>

        public ParameterFormat Format { get; set; }
        /// <summary>
        /// Gets or sets expression
        /// </summary>
        public string Expression { get; set; }
        /// <summary>
        /// Gets or sets displayed state
        /// </summary>
        public bool Displayed { get; set; }

        /// <summary>
        /// Gets or sets displayed state of Table view
        /// </summary>
        public bool TableDisplayed { get; set; }

        ///<summary>
        /// Creates a copy of a report parameter.
        ///</summary>
        ///<returns>A new report parameter.</returns>
        public ReportParameterItemEntity Clone()
        {
            // A memberwise copy is enough, since apart from Format the fields are strings, bools
            // and value types. Format is copied by reference if it is a class.
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }
}
