/*
 * Checks two configuration helpers: a placeholder replacer whose prefix and postfix are two
 * characters each, and an XML config file opened by a relative name.
 */
using System;
using System.IO;
using Solrato.Platform20.Control.Configuration.AssemblyConfiguration;
using Xunit;

namespace Solrato.Tests.ControlConfiguration
{
    public class AssemblyConfigurationTests
    {
        [Fact]
        public void Replacer_WithTwoCharacterPostfix_ReplacesTheWholeName()
        {
            var replacer = new StringReplacer("{{", "}}");
            replacer.AddVariable("AB", () => "x");

            // The whole "{{AB}}" token, including both brace pairs, is replaced by "x".
            Assert.Equal("axb", replacer.Replace("a{{AB}}b"));
        }

        [Fact]
        public void ConfigFile_GivenByRelativeName_IsLoaded()
        {
            // A unique relative name avoids clashes between runs and resolves against the current
            // directory.
            var name = "cfg047_" + Guid.NewGuid().ToString("N") + ".xml";
            File.WriteAllText(name, "<config><item>1</item></config>");
            try
            {
                var config = new XmlConfigFile(name);

                Assert.Equal("<item>1</item>", config.GetEntry("item"));
                // The stored path is the full path of the relative name.
                Assert.Equal(Path.GetFullPath(name), config.FilePath);
            }
            finally
            {
                // Deletes the file even when an assertion fails.
                File.Delete(name);
            }
        }
    }
}
