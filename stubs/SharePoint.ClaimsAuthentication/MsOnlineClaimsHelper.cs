// Stand-in for the SharePoint Online (claims-based) sign-in service, which cannot be had here:
// it refuses an empty user name or password, and otherwise signs the user in with a session
// cookie for the site.
using System;
using System.Net;

namespace SharePoint.ClaimsAuthentication
{
    public class MsOnlineClaimsHelper
    {
        private readonly Uri _site;
        private readonly string _username;
        private readonly string _password;

        public MsOnlineClaimsHelper(Uri site, string username, string password, bool use_rtfa)
        {
            _site = site;
            _username = username;
            _password = password;
        }

        public CookieContainer GetCookieContainer()
        {
            if (string.IsNullOrEmpty(_username) || string.IsNullOrEmpty(_password))
                throw new UnauthorizedAccessException("Sign-in refused: a user name and password are required");

            CookieContainer cookies = new CookieContainer();
            cookies.Add(_site, new Cookie("FedAuth", Guid.NewGuid().ToString("N")) { HttpOnly = true });
            return cookies;
        }
    }
}
