/*
 * Provides typed access to a persisted blank-subtraction settings entity by converting between the
 * evaluation's key and enum types and their DAL entity counterparts through
 * EnumConverter.MapByName. Every property reads and writes Entity directly and holds no state of
 * its own, so changes go straight into the entity that is saved. Entity must be non-null before
 * any property is used.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction
{
    /// <summary>
    /// Class for blank subtraction settings wrapping the settings tree for a specific analysis.
    /// The root is <see cref="Entity" />. That entity can be retrieved for persisting the settings.
    /// </summary>
    public class BlankSubtractionSettings
    {
        public BlankSubtractionSettingsEntity Entity { get; set; }

        public BlankDefinitionTypeKey SelectedBlankDefinitionTypeKey
        {
            get
            {
                if (Entity.SelectedBlankDefinitionTypeKey == null)
                {
                    return null;
                }

                // Each read returns a new wrapper around the entity, so two reads give different
                // objects.
                return new BlankDefinitionTypeKey(Entity.SelectedBlankDefinitionTypeKey);
            }
            set
            {
                // Assigning null removes the key entity entirely, which is how SetDefaultSettings
                // clears the selection.
                if (value == null)
                {
                    Entity.SelectedBlankDefinitionTypeKey = null;
                    return;
                }

                // A key entity is created only on the first assignment. Later assignments
                // overwrite its fields in place, so anything that holds that entity object sees
                // the new values.
                if (Entity.SelectedBlankDefinitionTypeKey == null)
                {
                    Entity.SelectedBlankDefinitionTypeKey = new BlankDefinitionTypeKeyEntity();
                }

                var keyEntity = Entity.SelectedBlankDefinitionTypeKey;
                // The domain enum is converted to its DAL counterpart through
                // EnumConverter.MapByName before it is stored.
                keyEntity.BlankDefinitionType = EnumConverter.MapByName<BlankDefinitionTypeDal>(value.BlankDefinitionTypes);
                keyEntity.Concentration = value.Concentration;
                keyEntity.Solution = value.Solution;
                keyEntity.IsIgnoreSolution = value.IsIgnoreSolution;
            }
        }

        public BlankDefinitionSearchScope SelectedBlankDefinitionSearchScope
        {
            get
            {
                // This property has no backing field: every get converts the stored DAL value, and
                // every set converts the value back before storing it.
                return EnumConverter.MapByName<BlankDefinitionSearchScope>(Entity.SelectedBlankDefinitionSearchScope);
            }
            set
            {
                Entity.SelectedBlankDefinitionSearchScope = EnumConverter.MapByName<BlankDefinitionSearchScopeDal>(value);
            }
        }

        public BlankDefinitionSearchDimension SelectedBlankDefinitionSearchDimension
        {
            get
            {
                return EnumConverter.MapByName<BlankDefinitionSearchDimension>(Entity.SelectedBlankDefinitionSearchDimension);
            }
            set
            {
                Entity.SelectedBlankDefinitionSearchDimension = EnumConverter.MapByName<BlankDefinitionSearchDimensionDal>(value);
            }
        }

        public BlankSubtractionSettings(BlankSubtractionSettingsEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// Can be used in tests or as example for a place holder until actual settings have been created.
        /// </summary>
        public static BlankSubtractionSettingsEntity CreateDefaultEntity()
        {
            // Returns an entity with no selected key.
            // BlankSubtractionModelBase.CreateDefaultSettings fills in the default selection
            // afterwards.
            return new BlankSubtractionSettingsEntity();
        }

        /// <summary>
        /// Copies through the property setters, so the source's values are written into this
        /// object's own entity instead of sharing the source's entity. A source with no selected
        /// key clears the key here.
        /// </summary>
        public void CopyFrom(BlankSubtractionSettings blankSubtractionSettings)
        {
            if (blankSubtractionSettings == null)
            {
                throw new ArgumentNullException(nameof (blankSubtractionSettings));
            }

            SelectedBlankDefinitionTypeKey = blankSubtractionSettings.SelectedBlankDefinitionTypeKey;
            SelectedBlankDefinitionSearchScope = blankSubtractionSettings.SelectedBlankDefinitionSearchScope;
            SelectedBlankDefinitionSearchDimension = blankSubtractionSettings.SelectedBlankDefinitionSearchDimension;
        }
    }
}
