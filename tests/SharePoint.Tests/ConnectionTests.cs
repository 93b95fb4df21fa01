/*
 * Checks how a test host connects to a SharePoint site and what it reports to the user, across the
 * standard and Advanced connectors, claims-based sign-in, an empty site, a missing connector
 * assembly and a host name with no site. Each test creates a TestHost inside a using block and
 * asserts on its Connected flag, its Site and its UserErrors. The missing-connector test runs its
 * probe in a second application domain, whose folder is a copy of the test folder without one
 * assembly.
 */
using PriraTor.Interfaces;
using Xunit;

namespace SharePoint.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void StandardConnectorConnectsBareHostNameAndDisconnects()
        {
            using (TestHost host = new TestHost("{Server}"))
            {
                Assert.True(host.Connected);
                Assert.Equal("http://demo/", host.Site);
                // After the disconnect, Site is expected to be the empty string rather than the
                // old URL.
                host.Connection.Disconnect(true);
                Assert.Equal("", host.Site);
            }
        }

        [Fact]
        public void AdvancedConnectorConnects()
        {
            using (TestHost host = new TestHost("http://demo/Shared%20Documents/Invoices", "Advanced"))
            {
                Assert.True(host.Connected);
                Assert.Equal("http://demo/", host.Site);
            }
        }

        [Fact]
        public void ClaimsSignInToSharePointOnline()
        {
            // A bare host name is expected to come back with an http scheme and a trailing slash.
            using (TestHost host = new TestHost("contoso.sharepoint.com", authentication: "Claims-based", user: "alice", password: "secret"))
            {
                Assert.True(host.Connected);
                Assert.Equal("http://contoso.sharepoint.com/", host.Site);
            }
        }

        [Fact]
        public void RefusedClaimsSignInDoesNotConnect()
        {
            // No password is passed here. The claims sign-in stub throws
            // UnauthorizedAccessException when the user name or password is null or empty, so the
            // host must not connect.
            using (TestHost host = new TestHost("contoso.sharepoint.com", authentication: "Claims-based", user: "alice"))
            {
                Assert.False(host.Connected);
            }
        }

        [Fact]
        public void EmptySiteIsRefused()
        {
            using (TestHost host = new TestHost(""))
            {
                Assert.False(host.Connected);
                // The empty site must produce exactly this one user error.
                Assert.Equal(new[] { "Site Url has not been specified." }, host.UserErrors);
            }
        }

        /// <summary>Connects in a domain of its own, whose folder lacks the Advanced connector.</summary>
        public class MissingConnectorProbe : System.MarshalByRefObject
        {
            /// <summary>
            /// The probe derives from MarshalByRefObject, so this method runs inside the other
            /// domain. Only the string array of errors is returned across the domain boundary.
            /// </summary>
            public string[] Connect()
            {
                using (TestHost host = new TestHost("demo", "Advanced"))
                {
                    Assert.False(host.Connected);
                    return host.UserErrors.ToArray();
                }
            }
        }

        [Fact]
        public void MissingConnectorFileIsReported()
        {
            string bin = System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            string copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sp-bin-" + System.Guid.NewGuid().ToString("N"));
            // Every file under the test folder, subfolders included, is copied with its relative
            // path kept. Each target folder is created first, and only
            // SharePoint2010.ClientObjectModel.dll is left out.
            foreach (string file in System.IO.Directory.GetFiles(bin, "*", System.IO.SearchOption.AllDirectories))
            {
                string target = copy + file.Substring(bin.Length);
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                if (!file.EndsWith("SharePoint2010.ClientObjectModel.dll"))
                    System.IO.File.Copy(file, target);
            }
            // ApplicationBase makes the new domain resolve assemblies from the copy, which lacks
            // the connector DLL.
            System.AppDomain domain = System.AppDomain.CreateDomain("no-connector", null, new System.AppDomainSetup { ApplicationBase = copy });
            try
            {
                MissingConnectorProbe probe = (MissingConnectorProbe)domain.CreateInstanceAndUnwrap(typeof(MissingConnectorProbe).Assembly.FullName, typeof(MissingConnectorProbe).FullName);
                Assert.Contains(probe.Connect(), m => m.StartsWith("Unable to load SharePoint connector"));
            }
            finally
            {
                // The domain is unloaded before the copy is deleted, because the assemblies it
                // loaded from that folder can keep their files in use.
                System.AppDomain.Unload(domain);
                System.IO.Directory.Delete(copy, true);
            }
        }

        [Fact]
        public void SiteWithoutSiteFolderFailsToConnect()
        {
            using (TestHost host = new TestHost("nosuchhost"))
            {
                Assert.False(host.Connected);
                Assert.Contains("Could not connect to SharePoint server. Check credentials or server connection.", host.UserErrors);
            }
        }
    }
}
