namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50
{
    using DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
    using System.Collections.Generic;
    using EvaluationManagement.CurveGrouping.Models;
    using TableColumns;

    /// <summary>
    /// Model for evaluation for EC 50 proposed method.
    /// </summary>
    public class Ec50Model : CurveAnalysisModelBase
    {
        /// <summary>
        /// Determines whether the specified <see cref="Ec50Model" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="Ec50Model" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="Ec50Model" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        protected bool Equals(Ec50Model other)
        {
            // Equality and the hash code both depend only on the entity, keeping them consistent;
            // groups and tables are ignored.
            return Equals(this.Entity, other.Entity);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type check keeps a derived type from comparing equal to this base.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((Ec50Model)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public override int GetHashCode()
        {
            return this.Entity?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(Ec50Model left, Ec50Model right)
        {
            // The static object.Equals handles null on either side before calling the override.
            return Equals(left, right);
        }

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(Ec50Model left, Ec50Model right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <value>The entity.</value>
        public Ec50ModelEntity Entity { get; }

        /// <summary>
        /// Creates the default.
        /// </summary>
        /// <returns>Default Entity</returns>
        public static Ec50ModelEntity CreateDefaultEntity()
        {
            return new Ec50ModelEntity();
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get { return "EC50"; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Ec50Model"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="groups">The groups.</param>
        public Ec50Model(Ec50ModelEntity entity, IReadOnlyCollection<Ec50GroupModel> groups)
            : base(entity)
        {
            this.Entity = entity;
            this.Groups = groups;

            // The column entities are created when missing because the table models are built over
            // them and need a non-null instance.
            if (entity.ResultColumns == null)
            {
                entity.ResultColumns =
                    new DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.ColumnsEntity();
            }

            this.ResultTable = new Ec50ResultTableModel(entity.ResultColumns, this.AnyDetailedFitMessage, this.AnyDetailedConfidenceInterval);

            if (entity.SettingColumns == null)
            {
                entity.SettingColumns =
                    new DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.ColumnsEntity();
            }

            this.SettingsTable = new Ec50SettingTableModel(entity.SettingColumns, this.AnyDetailedFitMessage);
        }

        /// <summary>
        /// Updates the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        public override void Update(IEnumerable<CurveAnalysisGroupData> data)
        {
            if (data != null)
            {
                // Null data keeps the existing groups and only refreshes them.
                this.Groups = Ec50GroupModelFactory.Create(this.Entity, data);
            }

            this.Update();
        }

        /// <summary>
        /// Updates after new data, new groups and result values are created in this case.
        /// </summary>
        /// <param name="data">New updated data</param>
        public override void UpdateAfterNewData(IEnumerable<CurveAnalysisGroupData> data)
        {
            if (data != null)
            {
                this.Groups = Ec50GroupModelFactory.Create(this.Entity, data);
            }

            // Each group is updated with the current normalization and potency type before the
            // tables are rebuilt from those results.
            foreach (var group in this.Groups)
            {
                group.UpdateAfterNewData(this.Normalize, this.RelativePotencyType);
            }

            this.UpdateTables();
        }
    }
}
