using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
    /// <summary>
    /// Represents a value for a fit parameter from a kinetics or affinity fit.
    /// </summary>
    public class FittedParameterItem
    {
        /// <summary>
        /// Gets the underlying entity.
        /// </summary>
        private FittedParameterItemEntity Entity { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FittedParameterItem"/> class.
        /// </summary>
        /// <param name="entity">
        /// The underlying entity.
        /// </param>
        public FittedParameterItem(FittedParameterItemEntity entity)
        {
            // The wrapper reads and writes this entity directly, so changes through the setters
            // land in the entity that was passed in.
            Entity = entity;
        }

        /// <summary>
        /// Creates a new empty entity for this class type.
        /// </summary>
        /// <returns>
        /// The empty entity.
        /// </returns>
        public static FittedParameterItemEntity CreateDefaultEntity()
        {
            return new FittedParameterItemEntity();
        }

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
        /// Gets the value of the parameter
        /// </summary>
        public double Value
        {
            get
            {
                return Entity.Value;
            }

            set
            {
                Entity.Value = value;
            }
        }

        /// <summary>
        /// Gets the standard error of the parameter
        /// </summary>
        internal double StandardError
        {
            get
            {
                return Entity.StandardError;
            }

            set
            {
                Entity.StandardError = value;
            }
        }

        /// <summary>
        /// Gets the t value of the parameter
        /// </summary>
        public double Tvalue
        {
            get
            {
                // There is no guard on the divisor; a standard error of zero gives infinity or NaN
                // under IEEE double division.
                return Entity.Value / Entity.StandardError;
            }
        }

        /// <summary>
        /// Sets the all values
        /// </summary>
        /// <param name="source">The source.</param>
        public void SetAllValues(FittedParameterItem source)
        {
            // Name is not copied; only the value and its standard error are taken from the source.
            Value = source.Value;
            StandardError = source.StandardError;
        }

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns>FittedParameterItem</returns>
        public FittedParameterItem Clone()
        {
            // A fresh entity is built so that the clone's setters do not affect this instance.
            var entity = CreateDefaultEntity();
            entity.Name = Entity.Name;
            entity.Value = Entity.Value;
            entity.StandardError = Entity.StandardError;
            return new FittedParameterItem(entity);
        }
    }
}
