/*
 * Maps a version-2 method template root to the current root through one mapper, built and
 * validated when the type is initialized. It registers the same four kinds of type map as the
 * version-1-to-2 step, so the two converters chain, and null collections and values carry through
 * as null.
 */
using AutoMapper;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters.Version2To3;

using Current = Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot;
using Old = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodTemplateEntityVersion.Version2;

public sealed class MethodTemplateEntityConverterVersion2To3 : IConverter<Old.VersionedMethodTemplateRoot,
    Current.VersionedMethodTemplateRoot>
{
    private static readonly IMapper Mapper = Create();

    private static IMapper Create()
    {
        var config = new MapperConfiguration(c =>
        {
            c.AllowNullCollections = true;
            c.AllowNullDestinationValues = true;
            c.CreateMap<Old.VersionedMethodTemplateRoot, Current.VersionedMethodTemplateRoot>();
            c.CreateMap<Old.VersionedMethodTemplate, Current.VersionedMethodTemplate>();
            c.CreateMap<Old.VersionedInstrumentType, Current.VersionedInstrumentType>();
            c.CreateMap<Old.VersionedMethodTemplateType, Current.VersionedMethodTemplateType>();
        });
        config.AssertConfigurationIsValid();
        return config.CreateMapper();
    }

    public Current.VersionedMethodTemplateRoot Convert(Old.VersionedMethodTemplateRoot source)
    {
        // The registered maps carry over the nested template, its instrument type list and its
        // template type in the same call.
        return Mapper.Map<Current.VersionedMethodTemplateRoot>(source);
    }
}
