/*
 * Wraps a stored chart caption entity and builds the caption text shown on a chart. The show flags
 * and the custom text are read from and written straight to the entity, so anyone else holding
 * that entity sees every change. The system caption is not stored: the provider is called each
 * time it is read, so it always reflects the provider's current answer. CreateCaption joins the
 * two parts according to the flags.
 */
using System;
using System.Text;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class ChartCaptionModel
    {
        /// <summary>
        /// Called on every read of SystemCaption and on every CreateCaption call. It is not
        /// null-checked, so a null provider fails only when a caption is first requested.
        /// </summary>
        private readonly SystemCaptionProvider _systemCaptionProvider;

        private ChartCaptionEntity Entity { get; }

        public bool IsSystemCaptionShown
        {
            get { return Entity.IsSystemCaptionShown; }
            set { Entity.IsSystemCaptionShown = value; }
        }

        public bool IsCustomCaptionShown
        {
            get { return Entity.IsCustomCaptionShown; }
            set { Entity.IsCustomCaptionShown = value; }
        }

        public string CustomCaption
        {
            get { return Entity.CustomCaption; }
            set { Entity.CustomCaption = value; }
        }

        public string SystemCaption
        {
            get { return _systemCaptionProvider.Invoke(); }
        }

        public ChartCaptionModel(ChartCaptionEntity entity, SystemCaptionProvider systemCaptionProvider)
        {
            _systemCaptionProvider = systemCaptionProvider;
            // The entity is required because every property reads or writes it directly.
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
        }

        /// <summary>
        /// A new caption starts with the custom part hidden and empty, so at most the system
        /// caption shows.
        /// </summary>
        public static ChartCaptionEntity CreateDefaultEntity(bool isSystemCaptionShown)
        {
            return new ChartCaptionEntity
            {
                IsSystemCaptionShown = isSystemCaptionShown,
                IsCustomCaptionShown = false,
                CustomCaption = string.Empty
            };
        }

        /// <summary>
        /// Example: system "Run 1" and custom "Note", both shown, gives "Run 1", a line break, then
        /// "Note". If the system part is hidden, null or empty, the result is just "Note" with no
        /// leading break. A shown custom caption is appended even when it is empty. With neither
        /// shown the result is an empty string.
        /// </summary>
        public string CreateCaption()
        {
            var systemCaption = _systemCaptionProvider.Invoke();
            var textBuilder = new StringBuilder();
            if (IsSystemCaptionShown && !string.IsNullOrEmpty(systemCaption))
            {
                textBuilder.Append(systemCaption);
            }
            if (IsCustomCaptionShown)
            {
                if (textBuilder.Length > 0)
                {
                    textBuilder.AppendLine();
                }
                textBuilder.Append(CustomCaption);
            }
            return textBuilder.ToString();
        }
    }
}
