/*
 * Runs InsightServerWorkerService as a background service in a generic host, which also works as a
 * Windows service when started by the service control manager. Before the host is built, the
 * starting thread's culture and UI culture are set to en-US.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Solrato.Insight.Server.Service;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

internal sealed class Program
{
    private static async Task Main(string[] args)
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        IHost host = Host.CreateDefaultBuilder(args)
             .ConfigureServices(services =>
             {
                 services.AddHostedService<InsightServerWorkerService>();
             })
            .UseWindowsService()
            .Build();
        await host.RunAsync();
    }
}
