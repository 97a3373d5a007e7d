/*
 * Converts methods to and from their persisted XML form. Saving maps a Method or an
 * ImmobilizationMethod onto the current entity classes. It wraps the result in a
 * MethodBuilderEntityRoot with only the matching slot filled and has the version converter produce
 * XML from that root. Loading reverses this: the converter turns the XML into a root, and the
 * matching slot is mapped back into the model. Standard and immobilization methods use separate
 * slots of the same root, and each getter reads only its own slot.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodBuilderEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public static class PersistHandler
    {
        /// <summary>
        /// Reports the version number of the entity namespaces that the save path writes.
        /// </summary>
        public static int PersistFormatVersion
        {
            get
            {
                return VersionedMethodBuilderNamespaces.VersionNumber;
            }
        }    

        public static string Persist(Method method)
        {
            // A new mapper is created from the shared configuration on each call.
            DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Method methodEntity =
                MappingHandler.ToMethodBuilderEntityMapperConfiguration.CreateMapper().Map<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Method>(method);
            return MethodBuilderEntityVersionConverter.GetMethodBuilderEntityXmlFrom(new MethodBuilderEntityRoot {MethodEntity = methodEntity});
        }

        public static string Persist(ImmobilizationMethod method)
        {
            DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationMethod methodEntity =
                MappingHandler.ToMethodBuilderEntityMapperConfiguration.CreateMapper().Map<DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization.ImmobilizationMethod>(method);
            return MethodBuilderEntityVersionConverter.GetMethodBuilderEntityXmlFrom(new MethodBuilderEntityRoot{ImmobilizationMethodEntity = methodEntity});
        }
        
        public static Method GetMethod(string xml)
        {
            MethodBuilderEntityVersionConverter converter = new MethodBuilderEntityVersionConverter();
            // GetMethod maps only the root's MethodEntity slot; the immobilization slot is ignored
            // here.
            MethodBuilderEntityRoot methodEntity = converter.ConvertToMethodBuilderEntityRootFrom(xml);            
            return MappingHandler.ToMethodBuilderModelMapperConfiguration.CreateMapper().Map<Method>(methodEntity.MethodEntity);
        }

        public static ImmobilizationMethod GetImmobilizationMethod(string xml)
        {
            MethodBuilderEntityVersionConverter converter = new MethodBuilderEntityVersionConverter();
            MethodBuilderEntityRoot methodEntity = converter.ConvertToMethodBuilderEntityRootFrom(xml);
            // GetImmobilizationMethod maps only the root's ImmobilizationMethodEntity slot.
            return MappingHandler.ToMethodBuilderModelMapperConfiguration.CreateMapper().Map<ImmobilizationMethod>(methodEntity.ImmobilizationMethodEntity);
        }
    }
}
