/*
 * Runs the Insight server as a hosted background worker. It first loads configuration.json from
 * the directory of the executing assembly, or a default configuration for that directory when the
 * file is absent. It then builds an InsightServer with a startup ecosystem and waits until the
 * server reports protocol errors or the host signals stopping. Configuration failures, protocol
 * errors and other exceptions are logged and end the process with exit code 1, while cancellation
 * ends it quietly. When the worker returns, it asks the host to stop so the process does not keep
 * running without work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Insight.Server.Configuration;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.SecurityManagement;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Solrato.Insight.Server.Service;

public class InsightServerWorkerService : BackgroundService
{
  private readonly IHostApplicationLifetime _hostApplicationLifetime;
  private readonly ILogger<InsightServerWorkerService> _logger;

  public InsightServerWorkerService(
    IHostApplicationLifetime hostApplicationLifetime,
    ILogger<InsightServerWorkerService> logger)
  {
    _hostApplicationLifetime = hostApplicationLifetime;
    _logger = logger;
  }

  /// <summary>
  /// Serves both as the place to look for configuration.json and as the base directory for the
  /// default configuration.
  /// </summary>
  private static string ServerDirectory => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

  private static string ConfigurationFilePath => Path.Combine(ServerDirectory, "configuration.json");

  protected override async Task ExecuteAsync(CancellationToken stoppingToken)
  {
    try
    {
      InsightServerConfiguration configuration = LoadConfiguration(ConfigurationFilePath);

      var ecosystem = SolratoEcosystem.CreateInsightServerStartupEcosystem();

      using var server = new InsightServer(configuration, ecosystem);

      // No loaded protocols is reported as a missing license, but the worker still goes on to wait
      // on the server rather than returning here.
      if (server.LoadedProtocols == 0)
      {
        _logger?.LogError(SolratoLicense.DataIntegration.DisplayName + " license missing. Solrato Insight API Server not started");
      }

      // Every returned status is logged, and a non-empty result makes the process exit with code
      // 1.
      IEnumerable<ProtocolExecutionStatus> protocolExecutionErrorMessages = await server.WaitForErrorOrShutdown(stoppingToken);
      foreach (var errorMessage in protocolExecutionErrorMessages)
      {
        _logger?.LogError(errorMessage.Message);
      }

      if (protocolExecutionErrorMessages.Any())
      {
        // Any INSIGHT protocol execution error will cause a non-success exit value for the process.
        Environment.Exit(1);
      }
    }
    catch (TaskCanceledException)
    {
      // 'normal' sequence when ending the service application with the ServiceController
    }
    catch (OperationCanceledException)
    {
      // 'normal' sequence when ending the application with ctrl-c - see: https://docs.microsoft.com/en-us/dotnet/core/extensions/console-host#shutdown
    }
    catch (Exception ex)
    {
      _logger?.LogError(ex.Message);
      Environment.Exit(1);
    }
    finally
    {
      // Stopping the application here ends the host once this worker finishes.
      _hostApplicationLifetime?.StopApplication();
    }
  }

  /// <summary>
  /// Uses the file when it exists, otherwise a default built for ServerDirectory. Any exception
  /// while reading is logged with its full text and ends the process with exit code 1.
  /// </summary>
  private InsightServerConfiguration LoadConfiguration(string configurationFilePath)
  {
    try
    {
      return File.Exists(configurationFilePath)
        ? InsightServerConfiguration.FromFile(configurationFilePath)
        : InsightServerConfiguration.CreateDefault(ServerDirectory);
    }
    catch (Exception ex)
    {
      _logger?.LogError($"Failed to read configuration file '{configurationFilePath}':" +
        $"{Environment.NewLine}{ex}");
      Environment.Exit(1); // we want end the service with failure when something went wrong with the configuration file 
      throw;
    }
  }
}
