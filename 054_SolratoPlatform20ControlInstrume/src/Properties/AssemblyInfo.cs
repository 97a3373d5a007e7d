using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Solrato.Tests")]
