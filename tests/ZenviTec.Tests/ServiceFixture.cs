/*
 * Starts a local signing server and points the library's API helpers at it through a per-user
 * registry value. It then signs in once, so the tests share one server, URL and token. Disposing
 * stops the server and removes the registry value. Test parallelization is turned off for the
 * assembly, so only one test uses this shared state at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using SigningService;
using Xunit;
using ZenviTec.Helpers;
using ZenviTec.Models.Enum;
using ZenviTec.PInvokeRestAPI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenviTec.Tests
{
    /// <summary>
    /// Starts the signing service stand-in on a free loopback port and points the library at it
    /// through the CustomServerInstance registry value, as the README tells a user to.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public const string Email = "ann.lee@zenvitec.test";
        public const string Password = "Secret-123";
        public static readonly Guid TemplateId = new Guid("6b1f3c2e-7a51-4c1e-9d0a-1f2e3d4c5b6a");
        public static readonly Guid RuleId = new Guid("3c4d5e6f-3333-4a1b-9c2d-3e4f5a6b7c8d");

        private readonly SigningServer server;
        public string Url { get; }
        public string LogFile { get; } = Path.Combine(Path.GetTempPath(), "ZenviTec.Tests", "api.txt");
        public RCSAPIHelper RCS { get; }
        public RSignAPIHelper RSign { get; }
        public string Token { get; }

        public ServiceFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Port 0 lets the OS choose a free port. The listener is stopped so that the server
            // can bind the same port.
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            server = new SigningServer(Url, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
            server.Start();
            // The value is written before the helpers are created and the token is requested, so
            // those calls reach the server at Url.
            using (var key = Registry.CurrentUser.CreateSubKey(Constants.RegistryPath.HKCU_UninstallMinoZoPrint))
                key.SetValue("CustomServerInstance", Url);
            RCS = new RCSAPIHelper(LogFile, APILogLevels.DEBUG);
            RSign = new RSignAPIHelper(LogFile, APILogLevels.DEBUG);
            Token = RCS.AuthenticateUser(Email, Password).AccessToken;
        }

        public void Dispose()
        {
            server.Dispose();
            // If the key is missing, key is null and nothing is deleted. The false argument stops
            // DeleteValue throwing when the value is already gone.
            using (var key = Registry.CurrentUser.OpenSubKey(Constants.RegistryPath.HKCU_UninstallMinoZoPrint, true))
                key?.DeleteValue("CustomServerInstance", false);
        }
    }

    /// <summary>
    /// Binds the name "service" to one shared ServiceFixture for every class marked with that
    /// collection.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture>
    {
    }
}
