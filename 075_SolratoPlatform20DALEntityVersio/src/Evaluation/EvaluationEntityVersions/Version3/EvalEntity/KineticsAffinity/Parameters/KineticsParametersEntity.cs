/*
 * Serializable settings for fitted and reported kinetics parameters, with copy helpers and a
 * value-equality key. The Clone methods build new lists, so adding or removing items in a copy
 * leaves the source list unchanged. ParameterKeyEntity compares and hashes by its two strings and
 * treats a null Key as empty.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
{

    public class FittedParameterItemEntity
    {
        public String Name { get; set; }
        public double Value { get; set; }
        public double StandardError { get; set; }
    }

    public class ParameterFitOptionsEntity
    {
		public List<ParameterFitDal> Fit { get; set; }
        public List<string> StartValue { get; set; }

        /// <summary>
        /// Fit and StartValue must be non-null, because ConvertAll is called on both. The identity
        /// lambdas only build new lists, and each element is passed through as is rather than
        /// cloned.
        /// </summary>
        public ParameterFitOptionsEntity Clone()
        {
            return new ParameterFitOptionsEntity
            {
                Fit = Fit.ConvertAll(fit => fit),
                StartValue = StartValue.ConvertAll(s => s)
            };
        }
    }

    public class ParameterKeyEntity
    {
        public string Key { get; set; }
        public string ParameterName { get; set; }

        /// <summary>
        /// A null Key and an empty Key compare equal through this property, so the two forms count
        /// as the same key.
        /// </summary>
        private string KeyOrEmpty
        {
            get { return Key ?? string.Empty;  }
        }

        public override bool Equals(object obj)
        {
            var compare = obj as ParameterKeyEntity;
            return compare != null && String.Equals(KeyOrEmpty, compare.KeyOrEmpty, StringComparison.Ordinal)
                && String.Equals(ParameterName, compare.ParameterName, StringComparison.Ordinal);
        }

        /// <summary>
        /// The hash agrees with Equals: a null or empty Key adds nothing. For example, Key "k" with
        /// ParameterName "ka" hashes "k:ka", while Key null with "ka" hashes just "ka".
        /// </summary>
        public override int GetHashCode()
        {
            var value = (!string.IsNullOrEmpty(Key) ? Key + ":" : string.Empty) + ParameterName;
            return value.GetHashCode();
        }
    }

    public class ReportParameterCollectionEntity
    {
        public List<ReportParameterItemEntity> Items { get; set; }

        public ReportParameterCollectionEntity Clone()
        {
            return new ReportParameterCollectionEntity()
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }

    public class ReportParameterItemEntity
    {
        public String Name { get; set; }
        public String Unit { get; set; }
        public ParameterFormat Format { get; set; }
        public String Expression { get; set; }
        public bool Displayed { get; set; }
        public bool TableDisplayed { get; set; }
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so every property is copied field by field.
        /// </summary>
        public ReportParameterItemEntity Clone()
        {
            return (ReportParameterItemEntity)MemberwiseClone();
        }
    }

    public class TemplateParameterCollectionEntity
    {
        public List<TemplateParameterItemEntity> Items { get; set; }

        public TemplateParameterCollectionEntity Clone()
        {
            return new TemplateParameterCollectionEntity
            {
                Items = Items.ConvertAll(i => i.Clone())
            };
        }
    }
}
