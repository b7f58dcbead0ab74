/*
 * AuthClient works out whether its base URL points at a KCS server or at an N8844A measurement
 * repository by probing one endpoint of each, and caches that answer. It then uses the answer to
 * log in and to build a MeasurementRepositoryClient. When authentication is required, LoginAsync
 * must run before CreateMeasurementRepositoryClientAsync, because the token it stores is handed to
 * the new repository client. For a KCS base URL, the repository address is found in the KCS
 * application list; for an N8844A base URL, the base URL itself is used.
 */
using Keysight.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Keysight.Kcs
{
    public class AuthCapabilities
    {
        public bool RequiresAuthentication { get; set; }
        public string KcsBaseUrl { get; set; }
        /// <summary>
        /// True when the base URL answered the N8844A probe, so it can serve directly as the
        /// repository address.
        /// </summary>
        internal bool IsBaseUrlCygnet { get; set; }
    }
    public class AuthClient : KeysightHttpClient
    {
        /// <summary>
        /// Null until LoginAsync gets a token, and stays null when the capabilities say no
        /// authentication is needed.
        /// </summary>
        private KcsToken _accessToken;
        /// <summary>
        /// Set on the first successful GetCapabilities call and never reset, so the probes run at
        /// most once per client.
        /// </summary>
        private AuthCapabilities _cachedCapabilities;
        public AuthClient(string baseUrl, string proxyUrl = null) : base(baseUrl, proxyUrl)
        {
        }
        private Task<KcsToken> RequestTokenAsync(KcsTokenRequest tokenRequest, CancellationToken? cancellationToken = null) => BasicPost<KcsToken>("api/serviceAccounts/token", cancellationToken, tokenRequest);

        /// <summary>
        /// When the capabilities need no authentication, this returns without storing anything, and
        /// the credentials go unused.
        /// </summary>
        public async Task LoginAsync(string clientId, string clientSecret)
        {
            var capabilities = await GetCapabilities();
            //Doesn't matter what we pass in because capabilities will determine whether credentials are needed
            if (capabilities.RequiresAuthentication)
            {
                // A second client is needed because the token endpoint is on the KCS URL from the
                // capabilities, which differs from BaseUrl when BaseUrl is an N8844A URL.
                var tokenClient = new AuthClient(capabilities.KcsBaseUrl, this.ProxyUrl);
                _accessToken = await tokenClient.RequestTokenAsync(new KcsTokenRequest
                {
                    ClientId = clientId,
                    ClientSecret = clientSecret,
                });
            }
        }

        public async Task<N8844A.MeasurementRepositoryClient> CreateMeasurementRepositoryClientAsync()
        {
            var capabilities = await GetCapabilities();
            string mrBaseUrl = null;
            if (capabilities.IsBaseUrlCygnet)
            {
                mrBaseUrl = BaseUrl;
            }
            else
            {
                // A KCS base URL always yields RequiresAuthentication true, so the token is
                // checked here before the application lookup.
                if (_accessToken == null)
                    throw new Exception("Please call LoginAsync before creating a measurement repository client.  If authentication is disabled on N8844A then provide an N8844A URL instead");
                mrBaseUrl = await GetCygnetUrlAsync();
            }

            var mrc = new N8844A.MeasurementRepositoryClient(mrBaseUrl, ProxyUrl);
            // For an N8844A base URL this follows the repository's own capability; for a KCS base
            // URL it is always true.
            if (capabilities.RequiresAuthentication)
            {
                if (_accessToken == null)
                    throw new Exception("Please call LoginAsync before creating a measurement repository client");
                await mrc.LoginAsync(_accessToken);
            }
            return mrc;
        }
        private async Task<string> GetCygnetUrlAsync()
        {
            var availableApplications = await GetApplicationsAsync();
            // Only the first application named exactly "N8844A" is used; any others are ignored.
            var n8844Application = availableApplications.FirstOrDefault(application => application.Name == "N8844A");
            if(n8844Application == null)
            {
                throw new Exception("KCS does not appear to have any instance of N8844A registered");
            }
            string protocol = n8844Application.Secure ? "https" : "http";
            return $"{protocol}://{n8844Application.Hostname}:{n8844Application.Port}/";
        }

        private Task<List<ApplicationInformation>> GetApplicationsAsync() => BasicGet<List<ApplicationInformation>>("api/applications", null);

        public async Task<AuthCapabilities> GetCapabilities()
        {
            if (_cachedCapabilities == null)
            {
                // The KCS probe runs first, so a URL that answers both probes is treated as KCS.
                if (await IsBaseUrlAKcsUrl())
                {
                    _cachedCapabilities = new AuthCapabilities
                    {
                        RequiresAuthentication = true,
                        KcsBaseUrl = BaseUrl,
                        IsBaseUrlCygnet = false
                    };
                }
                else if (await IsBaseUrlACygnetUrl())
                {
                    //Note we can go ahead off and call a cygnet url because no authentication is required
                    var tempMRClient = new N8844A.MeasurementRepositoryClient(BaseUrl, ProxyUrl);
                    // The repository reports the KCS URL, which later becomes the token source for
                    // LoginAsync.
                    var mrCapabilities = await tempMRClient.GetMeasurementRepositoryCapabilities();
                    _cachedCapabilities = new AuthCapabilities
                    {
                        RequiresAuthentication = mrCapabilities.RequiresAuthentication,
                        KcsBaseUrl = mrCapabilities.KcsUrl,
                        IsBaseUrlCygnet = true,
                    };
                }
                else
                {
                    // Nothing is cached on this path, so the next call probes both endpoints
                    // again.
                    throw new Exception("The BaseUrl does not appear to be a valid KCS or N8844A base URL");
                }
            }
            return _cachedCapabilities;
        }
        private async Task<bool> IsBaseUrlAKcsUrl()
        {
            try
            {
                // Any exception, whether network or HTTP failure, is swallowed and reported as
                // "not KCS".
                await EmptyGet("api/status");
                return true;
            }
            catch
            {
                return false;
            }
        }
        private async Task<bool> IsBaseUrlACygnetUrl()
        {
            try
            {
                // As with the KCS probe, any failure here just means "not N8844A".
                await EmptyGet("api/configuration/version");
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
