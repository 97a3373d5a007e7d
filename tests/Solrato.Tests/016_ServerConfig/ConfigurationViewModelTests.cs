using System;
using System.IO;
using Solrato.Insight.Server.Config;
using Solrato.Insight.Server.HttpPlugin;
using Xunit;

namespace Solrato.Tests.ServerConfig
{
    /// <summary>
    /// The configuration tool's jobs that run without WPF. Its view model's constructor (RereadConfiguration) and
    /// SaveConfig name System.Windows.MessageBox, so Mono, which has no PresentationFramework, cannot compile those
    /// methods: editing and saving the configuration need Windows (see the README).
    /// </summary>
    public sealed class ConfigurationViewModelTests
    {
        [Fact]
        public void SystemReport_AttachesBothConfigurationFilesBesideTheTool()
        {
            string toolFolder = Path.GetDirectoryName(typeof(ConfigurationViewModel).Assembly.Location);

            var files = ConfigurationViewModel.GetLogFileNames();

            Assert.Contains(Path.Combine(toolFolder, "configuration.json"), files);
            Assert.Contains(Path.Combine(toolFolder, "Protocols", "Http", "http_configuration.json"), files);
        }

        [Theory]
        [InlineData(true, 8443, "(8443) ", true)]
        [InlineData(false, 8080, "(8080) ", false)]
        [InlineData(true, null, "", true)]
        public void GeneralHelpText_NamesThePortAndAddsCertificateAdviceOnlyForHttps(bool isHttps, int? port, string portText, bool certificateAdvice)
        {
            string text = Tooltips.GeneralHelpText(isHttps, port);

            Assert.Contains("• Ensure the configured port " + portText + "is not used by another program.", text);
            Assert.Equal(certificateAdvice, text.Contains(InsightServerHttpProtocol.HttpsCertificateRecommendationMessage(portText)));
        }
    }
}
