/*
 * Checks that the entity version is read from the root element's default namespace, for namespaces
 * with and without a trailing slash, and that a document without such a namespace throws
 * InvalidDataException.
 */
using System.IO;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Xunit;

namespace Solrato.Tests.EntityVersion
{
    public class EntityVersionReaderTests
    {
        [Theory]
        [InlineData("<Evaluation xmlns='http://solrato.platform20.version.12/'><Item/></Evaluation>", 12)]
        [InlineData("<Run xmlns='http://ge.healthcare.solrato.solrato8k.version.7'/>", 7)]
        public void ReadsVersionFromDefaultNamespace(string xml, int expected)
        {
            Assert.Equal(expected, EntityVersionReader.ReadEntityVersionFromXml(xml));
        }

        [Fact]
        public void DocumentWithoutVersionNamespace_Throws()
        {
            Assert.Throws<InvalidDataException>(() => EntityVersionReader.ReadEntityVersionFromXml("<Evaluation/>"));
        }
    }
}
