// Stand-in for the instrument's simulator firmware (Instrument.exe): start-up and the TCP link.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace InstrumentFirmware
{
    /// <summary>
    /// Started by the simulator bootstrap as "Instrument.exe [-s] -b&lt;bin&gt; -p&lt;caller&gt; [-a127.0.0.1:&lt;port&gt;] [-q]"
    /// with the simulator root folder as working directory. Boots (SimPrep.seq), then serves one
    /// link session per TCP client on 127.0.0.1:&lt;port&gt;, 1986 unless -a names another.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var port = 1986;
            var safeBoot = false;
            var hidden = false;
            var binFolder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var arg in args)
            {
                if (arg == "-s")
                    safeBoot = true;
                else if (arg.StartsWith("-b"))
                    binFolder = arg.Substring(2);
                else if (arg.StartsWith("-a127.0.0.1:") && int.TryParse(arg.Substring(12), out var value))
                    port = value;
                else if (arg == "-q")
                    hidden = true;
                else if (!arg.StartsWith("-p"))
                {
                    Console.Error.WriteLine("Usage: Instrument.exe [-s] [-b<bin folder>] [-p<caller>] [-a127.0.0.1:<port>] [-q]");
                    return 1;
                }
            }

            var firmware = new Firmware(Environment.CurrentDirectory, binFolder, safeBoot);
            firmware.Boot();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Instrument simulator firmware stand-in on 127.0.0.1:{0}", port);

            // Started hidden (-q), stdin is a pipe from the bootstrap: when it closes, the simulator
            // that started this firmware is gone.
            if (hidden && Console.IsInputRedirected)
                new Thread(() =>
                {
                    while (Console.In.Read() != -1)
                    {
                    }
                    Environment.Exit(0);
                }) { IsBackground = true }.Start();

            while (true)
            {
                var session = new LinkSession(listener.AcceptTcpClient(), firmware);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
