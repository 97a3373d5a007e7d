using System.Runtime.CompilerServices;

// The entity maps of DAL.Data configure the internal foreign key properties.
[assembly: InternalsVisibleTo("DAL.Data")]
