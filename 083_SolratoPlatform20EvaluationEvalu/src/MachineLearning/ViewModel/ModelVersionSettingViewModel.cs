/*
 * Represents one entry in the model version list: a display name, a version number and a tooltip
 * built once in the constructor. Equality and the hash use only the version number, so entries
 * with different names but the same number compare equal.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public class ModelVersionSettingViewModel
    {
        public ModelVersionSettingViewModel(string name, int value, DateTimeOffset createdDate, string createdByUser, string comment)
        {
            Name = name;
            Value = value;
            ToolTip = CreateToolTip(createdDate, createdByUser, comment);
        }

        public static string CreateToolTip(DateTimeOffset createdDate, string createdByUser, string comment)
        {
            // For example, this gives "Model created\t<date>\nCreated by\t<name>", with a third
            // "Comment" line only when the comment is not blank.
            return "Model created\t" + MachineLearningFormatter.FormatDate(createdDate) + "\n" +
                 "Created by\t" + MachineLearningFormatter.FormatUserFullName(createdByUser) + CreateCommentToolTip(comment);
        }

        private static string CreateCommentToolTip(string comment)
        {
            if (string.IsNullOrWhiteSpace(comment))
            {
                return string.Empty;
            }

            return "\n" + "Comment\t" + comment;
        }

        public string Name { get; }

        /// <summary>
        /// The list uses -1 for the "Latest" entry and the real version numbers for all others.
        /// </summary>
        public int Value { get; }

        public string ToolTip { get; }

        protected bool Equals(ModelVersionSettingViewModel other)
        {
            return Equals(Value, other.Value);
        }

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

            // The exact runtime types must match, so an instance of a derived class never equals a
            // base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ModelVersionSettingViewModel)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses Value, matching equality.
            return Value.GetHashCode();
        }
    }
}
