/*
 * Browse row for a run method, keyed through RunMethodId on the base Id, whose display label is
 * chosen from MethodTemplateType.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
    public class RunMethodBrowseData : BrowseDataBase
    {
        public Guid RunMethodId
        {
            get => Id;
            set => Id = value;
        }

        /// <summary>
        /// Only used for MDL.
        /// </summary>
        public byte? State { get; set; }

        public MethodTemplateType MethodTemplateType { get; set; }

        public override string TypeDisplayString
        {
            get
            {
                switch (MethodTemplateType)
                {
                    case MethodTemplateType.Mdl:
                        return "MDL";
                    case MethodTemplateType.Immobilization:
                        return "Immobilization method";
                    case MethodTemplateType.MethodRun:
                        return "Analysis method";
                    default:
                        // Any MethodTemplateType other than the three above throws when the label
                        // is read, so rows of a new template type need their own case here before
                        // they are shown.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
