namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

    /// <summary>
    /// Represents information about how a parameter is fitted in a fit
    /// </summary>
    public class ParameterFitOptionsItem
    {
        /// <summary>
        /// Gets the underlying entity.
        /// </summary>
        private ParameterFitOptionsEntity Entity { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterFitOptionsItem"/> class.
        /// </summary>
        /// <param name="entity">
        /// The underlying entity.
        /// </param>
        public ParameterFitOptionsItem(ParameterFitOptionsEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// Creates a new empty entity for this class type.
        /// </summary>
        /// <returns>
        /// The empty entity.
        /// </returns>
        public static ParameterFitOptionsEntity CreateDefaultEntity()
        {
            // The lists start empty rather than null, so FitOptions and the index getters work on
            // a new entity.
            return new ParameterFitOptionsEntity()
                       {
                           Fit = new List<ParameterFitDal>(),
                           StartValue = new List<string>(),
                       };
        }

        /// <summary>
        /// Creates a clone of the given entity.
        /// </summary>
        /// <param name="entity">
        /// The entity to clone.
        /// </param>
        /// <returns>
        /// The cloned entity.
        /// </returns>
        public static ParameterFitOptionsEntity CloneEntity(ParameterFitOptionsEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            // The lists are copied shallowly; null lists stay null instead of becoming empty.
            return new ParameterFitOptionsEntity()
                       {
                           Fit = entity.Fit != null ? entity.Fit.ToList() : null,
                           StartValue = entity.StartValue != null ? entity.StartValue.ToList() : null,
                       };
        }

        /// <summary>
        /// Gets the fit option corresponding to the specified swith index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>ParameterFit.</returns>
        public ParameterFitPublic GetFitOption(int index)
        {
            // The stored value is mapped to the public enum by member name, so the names in both
            // enums must match. The index must be within Fit, or the list indexer throws.
            return EnumConverter.MapByName<ParameterFitPublic>(Entity.Fit[index]);
        }

        /// <summary>
        /// Gets the start value corresponding to the specified swith index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>System.String.</returns>
        public string GetStartValue(int index)
        {
            return Entity.StartValue[index];
        }

        /// <summary>
        /// Gets a read-only collection of fit options.
        /// </summary>
        public ReadOnlyCollection<ParameterFitPublic> FitOptions
        {
            get
            {
                // A new list is built on every read, so the result is a snapshot that later entity
                // changes do not affect.
                return Enumerable.Range(0, Entity.Fit.Count)
                    .Select(GetFitOption)
                    .ToList()
                    .AsReadOnly();
            }
        }
    }
}
