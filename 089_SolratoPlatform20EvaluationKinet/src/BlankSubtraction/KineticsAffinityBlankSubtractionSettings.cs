/*
 * Wraps a kinetics and affinity blank subtraction settings entity. The mode and keep-within-ligand
 * are read and written straight through the entity, with the mode converted by enum member name
 * between the business and DAL enums. The shared blank subtraction settings are held as a separate
 * object. Create builds that object from the entity's nested entity, and CopyFrom transfers all
 * three values from another instance.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction
{
    public class KineticsAffinityBlankSubtractionSettings
    {
        /// <summary>
        /// Every property except BlankSubtractionSettings reads and writes this entity, so changes
        /// land in it immediately.
        /// </summary>
        internal KineticsAffinityBlankSubtractionSettingsEntity Entity { get; set; }

        public BlankSubtractionMode BlankSubtractionMode
        {
            get { return Entity.BlankSubtractionMode.MapByName<BlankSubtractionMode>(); }
            set { Entity.BlankSubtractionMode = value.MapByName<BlankSubtractionModeDal>();  }
        }

        public bool IsKeepWithinLigand
        {
            get { return Entity.IsKeepWithinLigand; }
            set { Entity.IsKeepWithinLigand = value; }
        }

        public BlankSubtractionSettings BlankSubtractionSettings { get; }

        public static KineticsAffinityBlankSubtractionSettings Create(KineticsAffinityBlankSubtractionSettingsEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            var baseSettings = new BlankSubtractionSettings(entity.BlankSubtractionSettingsEntity);
            return new KineticsAffinityBlankSubtractionSettings(entity, baseSettings);
        }

        public KineticsAffinityBlankSubtractionSettings(KineticsAffinityBlankSubtractionSettingsEntity entity, BlankSubtractionSettings blankSubtractionSettings)
        {
            // Only the entity is checked; the shared settings are stored as given.
            Entity = entity ?? throw new ArgumentNullException("entity");
            BlankSubtractionSettings = blankSubtractionSettings;
        }

        public static KineticsAffinityBlankSubtractionSettingsEntity CreateDefaultEntity()
        {
            // Defaults: search-scope mode, keep-within-ligand on, and the shared default entity
            // nested inside.
            return new KineticsAffinityBlankSubtractionSettingsEntity()
            {
                BlankSubtractionSettingsEntity = BlankSubtractionSettings.CreateDefaultEntity(),
                BlankSubtractionMode = BlankSubtractionModeDal.SubtractBlanksInSearchScope,
                IsKeepWithinLigand = true
            };
        }

        public void CopyFrom(KineticsAffinityBlankSubtractionSettings blankSubtractionSettings)
        {
            if (blankSubtractionSettings == null)
            {
                throw new ArgumentNullException("blankSubtractionSettings");
            }

            // Values are copied into the existing objects: the entity and the get-only shared
            // settings here stay the same instances.
            BlankSubtractionSettings.CopyFrom(blankSubtractionSettings.BlankSubtractionSettings);
            BlankSubtractionMode = blankSubtractionSettings.BlankSubtractionMode;
            IsKeepWithinLigand = blankSubtractionSettings.IsKeepWithinLigand;
        }
    }
}
