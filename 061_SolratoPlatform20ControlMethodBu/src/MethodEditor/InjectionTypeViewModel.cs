/*
 * Pairs an InjectionType value with its display name taken from EnumFormatter.
 */
using System;
using Solrato.Platform20.Common.Enumerations;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
    public class InjectionTypeViewModel : PropertyChangedNotifier
    {
        public string DisplayName { get; }

        public InjectionType InjectionType { get; }

        public InjectionTypeViewModel(InjectionType injectionType)
        {
            DisplayName = TypeToString(injectionType);
            InjectionType = injectionType;
        }

        /// <summary>
        /// An empty or null formatter result is rejected with ArgumentException rather than shown
        /// as a blank name.
        /// </summary>
        public static string TypeToString(InjectionType type)
        {
            var name = EnumFormatter.TypeToString(typeof(InjectionType), type.ToString());

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Unrecognized type.", nameof(type));
            }

            return name;
        }
    }
}
