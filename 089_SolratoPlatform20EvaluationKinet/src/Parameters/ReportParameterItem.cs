namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;

    /// <summary>
    /// Represents an entry in the Results table.
    /// </summary>
    public class ReportParameterItem
    {
        private ReportParameterItemEntity Entity { get; set; }

        /// <summary>
        /// Gets the name of the parameter
        /// </summary>
        public string Name
        {
            get
            {
                return Entity.Name;
            }
        }

        /// <summary>
        /// Gets the unit
        /// </summary>
        public string Unit
        {
            get
            {
                return Entity.Unit;
            }
        }

        /// <summary>
        /// Gets the name with unit.
        /// </summary>
        public string ParameterAndUnit
        {
            get
            {
                // The unit is appended in parentheses only when it is non-empty, for example "KD
                // (M)".
                return Name + (!string.IsNullOrEmpty(Unit) ? " (" + Unit + ")" : string.Empty);
            }
        }

        /// <summary>
        /// Gets the format
        /// </summary>
        public ParameterFormat Format
        {
            get
            {
                // The stored text is mapped to ParameterFormat by member name, so the stored
                // strings must match the enum names.
                return EnumConverter.MapByName<ParameterFormat>(Entity.Format);
            }
        }

        /// <summary>
        /// Gets the expression
        /// </summary>
        public string Expression
        {
            get
            {
                return Entity.Expression;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this is displayed.
        /// </summary>
        public bool Displayed
        {
            get
            {
                return Entity.Displayed;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is displayed in the table.
        /// </summary>
        public bool TableDisplayed
        {
            get
            {
                return Entity.TableDisplayed;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportParameterItem"/> class.
        /// </summary>
        /// <param name="entity">
        /// The underlying entity.
        /// </param>
        public ReportParameterItem(ReportParameterItemEntity entity)
        {
            Entity = entity;
        }
    }
}
