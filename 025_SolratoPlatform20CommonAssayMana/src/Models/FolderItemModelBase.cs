/*
 * Abstract base for folder item models. It stores the factory class name, folder type and service
 * locator, and resolves the dialog service from that locator once, at construction, so subclasses
 * can use it without looking it up again.
 */
namespace Solrato.Platform20.Common.AssayManagement.Models
{
    using System;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Services;

    public abstract class FolderItemModelBase : ModelBase
    {
        protected FolderItemModelBase(string factoryClassName, FolderItemType type, IServiceLocator serviceLocator)
        {
            // The locator is checked before use because the dialog service is fetched from it
            // below; factoryClassName is not checked.
            if (serviceLocator == null)
            {
                throw new ArgumentNullException("serviceLocator");
            }
            this.FactoryClassName = factoryClassName;
            this.FolderType = type;
            this.ServiceLocator = serviceLocator;
            this.DialogService = serviceLocator.GetExportedValue<IDialogService>();
        }

        public string DisplayName { get; set; }

        public string FactoryClassName { get; private set; }

        public FolderItemType FolderType { get; private set; }
 
        protected IDialogService DialogService { get; private set; }
        
        protected IServiceLocator ServiceLocator { get; private set; }
    }
}
