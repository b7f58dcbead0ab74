namespace Keysight.N8844A
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Threading;
    using System.Linq;
    using Keysight.Client;
    using Keysight.Kcs;
    using Newtonsoft.Json;
    using Internal;

    /// <summary>
    /// Client proxy for N8844A Measurement Repository.
    /// </summary>
    public class MeasurementRepositoryClient : KeysightHttpClient
    {
        /// <summary>
        /// Holds the session cookie set by the server at login, so every request through the
        /// handler stays authenticated. LogoutAsync expires the cookies in this same container,
        /// since a handler that was already built keeps a reference to it.
        /// </summary>
        private CookieContainer _cookieContainer = new CookieContainer();

        internal MeasurementRepositoryClient(string baseUrl, string proxyUrl = null)
            : base(baseUrl, proxyUrl) { }

        /// <summary>
        /// Called by the base class when it builds its HTTP stack. This is the only place the
        /// cookie container is wired into requests.
        /// </summary>
        protected override HttpClientHandler CreateHttpClientHandler()
        {
            return new HttpClientHandler { CookieContainer = _cookieContainer };
        }

        private string ReplaceLocalHost(string url)
        {
            UriBuilder builder = new UriBuilder(BaseUrl);
            return new UriBuilder(url) { Host = builder.Host }.ToString();
        }

        /// <summary>
        /// Gets the capabilities of the Measurement Repository this client belongs to.
        /// No authentication is needed. If no <c>MeasurementRepositoryCapabilities</c> 
        /// object is returned the URL is not valid Measurement Repository.
        /// </summary>
        /// <returns>An instance of <c>MeasurementRepositoryCapabilities</c></returns>
        public async Task<MeasurementRepositoryCapabilities> GetMeasurementRepositoryCapabilities()
        {
            // The version is read before anything else, so an unsupported server is rejected
            // before the identity endpoint is called.
            var versionString = await GetVersionAsync();
            // System.Version throws on a string that does not parse, such as one with fewer than
            // two components or non-numeric parts.
            var version = new Version(versionString);
            // Versions below 1.1 are rejected, so "1.0" and "0.1" fail while "1.1" and "2.0" pass.
            if (version < new Version(1, 1))
            {
                throw new Exception($"The N8844A server referenced by the given URL is running version {versionString} which is too old to support this API client");
            }

            var identityConfiguration = await GetIdentityConfigurationAsync();
            var requiresAuth = false;
            string kcsUrl = null;

            // Any mode other than the exact string "Anonymous" counts as requiring login,
            // including null and different casing.
            if (identityConfiguration.AuthenticationMode != "Anonymous")
            {
                requiresAuth = true;
                kcsUrl = ReplaceLocalHost(identityConfiguration.KcsUrl);
            }

            // The supported measurement kinds and the analysis flag are fixed here rather than
            // reported by the server.
            return new MeasurementRepositoryCapabilities(new[] { "scalar", "waveform", "eye", "constellation" })
            {
                Version = versionString,
                SupportsAnalysis = true,
                RequiresAuthentication = requiresAuth,
                KcsUrl = kcsUrl,
            };
        }

        private Task<IdentityConfiguration> GetIdentityConfigurationAsync()
        {
            return BasicGet<IdentityConfiguration>("api/configuration/identity");
        }

        /// <summary>
        /// Gets dataset by ID.
        /// </summary>
        /// <param name="datasetId">The Dataset ID.</param>
        /// <returns>An existing dataset.</returns>
        public Task<Dataset> GetDatasetByIdAsync(int datasetId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}";
            return BasicGet<Dataset>(uri, cancellationToken);
        }

        /// <summary>
        /// Gets a summary of the data shaped by the SummaryRequest. This will produce one summary object per unique property tuple indicated by the SummaryRequest. 
        /// </summary>
        /// <returns>A dataset summary.</returns>
        public Task<SummaryResponse> GetDataSummaryAsync(int datasetId, SummaryRequest summaryRequest, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurements/summary";
            return BasicPost<SummaryResponse>(uri, cancellationToken, summaryRequest);
        }

        /// <summary>
        /// Gets explanations for the data shaped by the AnalysisRequest.
        /// This method is only supported for Measurement Repositories with the supportsAnalysis capability.
        /// </summary>
        public async Task<AnalysisResponse> GetExplanationsAsync(int datasetId, AnalysisRequest request, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurements/explanations";
            return await BasicPost<AnalysisResponse>(uri, cancellationToken, request);
        }

        /// <summary>
        /// Updates an existing dataset.
        /// </summary>
        /// <param name="datasetId">The Dataset ID.</param>
        /// <param name="newValue">A new dataset object.</param>
        /// <returns>The (modified) dataset after update.</returns>
        public Task<Dataset> UpdateDatasetAsync(int datasetId, Dataset newValue, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}";
            return BasicPut<Dataset>(uri, cancellationToken, newValue);
        }

        /// <summary>
        /// Deletes a dataset and all its related data (permissions, measurements, and unrefenced measurement definitions and property definitions) from the repository
        /// </summary>
        /// <param name="datasetId">The Dataset ID.</param>
        /// <returns>Task with no result for async support (this adds no value).</returns>
        public Task DeleteDatasetAsync(int datasetId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}";
            return EmptyDelete(uri, cancellationToken);
        }

        public Task<Dataset> GetDatasetByNameAsync(string datasetName, CancellationToken? cancellationToken = null)
        {
            // The name goes into the path, so escaping keeps a '/' or '?' in it from changing the
            // route.
            string uri = "api/datasets/query/" + Uri.EscapeDataString(datasetName);
            return BasicGet<Dataset>(uri, cancellationToken);
        }

        public Task<List<Dataset>> GetDatasetsAsync(CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets";
            return BasicGet<List<Dataset>>(uri, cancellationToken);
        }

        /// <summary>
        /// Gets information about the currently logged in user (or anonymous user, if no login occurred)
        /// </summary>
        /// <returns>Current user.</returns>
        public Task<User> GetCurrentUserAsync(CancellationToken? cancellationToken = null)
        {
            return BasicGet<User>("api/users/current", cancellationToken);
        }

        public Task<List<bool>> QueryForMeasurementExistenceByKeyAsync(int datasetId, int measurementDefinitionId, int propertyDefinitionId, IEnumerable<string> values, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurements/{measurementDefinitionId}/query/{propertyDefinitionId}/exists";
            return BasicPost<List<bool>>(uri, cancellationToken, values);
        }

        public Task<List<MeasurementDefinitionWithId>> GetMeasurementDefinitionsAsync(int datasetId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurement-definitions";
            return BasicGet<List<MeasurementDefinitionWithId>>(uri, cancellationToken);
        }

        /// <summary>
        /// Deletes a measurement definition
        /// </summary>
        /// <param name="datasetId">The Dataset ID.</param>
        /// <param name="measurementTypeId">The id of the measurement definition to be deleted.</param>
        /// <returns>Task with no result for async support (this adds no value).</returns>
        public Task DeleteMeasurementDefinitionAsync(int datasetId, int measurementTypeId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurement-types/{measurementTypeId}";
            return EmptyDelete(uri, cancellationToken);
        }

        /// <summary>
        /// Deletes a property definition
        /// </summary>
        /// <param name="datasetId">The Dataset ID.</param>
        /// <param name="propertyDefinitionId">The id of the property definition to be deleted.</param>
        /// <returns>Task with no result for async support (this adds no value).</returns>
        public Task DeletePropertyDefinitionAsync(int datasetId, int propertyDefinitionId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/property-types/{propertyDefinitionId}";
            return EmptyDelete(uri, cancellationToken);
        }

        /// <summary>
        /// Gets measurement definition by id
        /// </summary>
        /// <param name="datasetId">The Dataset ID.</param>
        /// <param name="measurementDefinitionId">The id of the measurement definition to fetch.</param>
        /// <returns>An instance of <c>MeasurementDefinitionWithId</c></returns>
        public Task<MeasurementDefinitionWithId> GetMeasurementDefinitionByIdAsync(int datasetId, int measurementDefinitionId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurement-definitions/{measurementDefinitionId}";
            return BasicGet<MeasurementDefinitionWithId>(uri, cancellationToken);
        }

        /// <summary>
        /// Queries for measurement definition.
        /// </summary>
        /// <param name="datasetId">The dataset ID.</param>
        /// <param name="measurementDefinitionName">The name of the measurment definition.</param>
        /// <param name="measurementDefinitionGroup">The group for the measurement def.</param>
        /// <returns>An instance of <c>MeasurementDefinitionWithId</c> or throws KeysightHttpClientException with StatusCode 404 NOT FOUND in case the measDef is not found.</returns>
        public Task<MeasurementDefinitionWithId> GetMeasurementDefinitionByNameAsync(int datasetId, string measurementDefinitionName, string measurementDefinitionGroup = null, CancellationToken? cancellationToken = null)
        {
            // The trailing slash before the query string belongs to this route, and the
            // property-definition query below has none. Keep each form as it is, since the two
            // routes differ.
            string uri = $"api/datasets/{datasetId}/measurement-definitions/query/";
            uri += "?name=" + Uri.EscapeDataString(measurementDefinitionName);
            // A null group leaves the parameter out entirely. An empty string is still sent, as
            // "&group=".
            if (measurementDefinitionGroup != null)
            {
                uri += "&group=" + Uri.EscapeDataString(measurementDefinitionGroup);
            }
            return BasicGet<MeasurementDefinitionWithId>(uri, cancellationToken);
        }

        public Task<MeasurementDefinitionWithId> UpdateMeasurementDefinitionAsync(int datasetId, MeasurementDefinitionWithId newValue, CancellationToken? cancellationToken = null)
        {
            // The target id comes from newValue.Id, so newValue must not be null and must carry
            // the id of the definition being replaced.
            string uri = $"api/datasets/{datasetId}/measurement-definitions/{newValue.Id}";
            return BasicPut<MeasurementDefinitionWithId>(uri, cancellationToken, newValue);
        }

        public Task<PropertyDefinitionWithId> UpdatePropertyDefinitionAsync(int datasetId, int propertyDefinitionId, PropertyDefinitionWithId newValue, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/property-definitions/{propertyDefinitionId}";
            return BasicPut<PropertyDefinitionWithId>(uri, cancellationToken, newValue);
        }

        public Task<List<PropertyDefinitionWithId>> GetPropertyDefinitionsAsync(int datasetId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/property-definitions";
            return BasicGet<List<PropertyDefinitionWithId>>(uri, cancellationToken);
        }

        public Task<PropertyDefinitionWithId> GetPropertyDefinitionByNameAsync(int datasetId, string propertyDefinitionName, string propertyDefinitionGroup = null, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/property-definitions/query";
            uri += "?name=" + Uri.EscapeDataString(propertyDefinitionName);
            if (propertyDefinitionGroup != null)
            {
                uri += "&group=" + Uri.EscapeDataString(propertyDefinitionGroup);
            }

            return BasicGet<PropertyDefinitionWithId>(uri, cancellationToken);
        }

        public Task<List<PropertyDefinitionWithId>> GetPropertyDefinitionsForAMeasurementDefinitionAsync(int datasetId, int measurementDefinitionId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurement-definitions/{measurementDefinitionId}/property-definitions";
            return BasicGet<List<PropertyDefinitionWithId>>(uri, cancellationToken);
        }

        /// <summary>
        /// Gets version of repository.
        /// </summary>
        /// <returns>API version string.</returns>
        public Task<string> GetVersionAsync(CancellationToken? cancellationToken = null)
        {
            return BasicGet<string>("api/configuration/version", cancellationToken);
        }

        /// <summary>
        /// Upload dataset.
        /// </summary>
        /// <param name="request">A request object</param>
        /// <returns>A response object.</returns>
        public Task<DatasetUploadResponse> CreateUpdateDatasetAsync(DatasetUploadRequest request, CancellationToken? cancellationToken = null)
        {
            // Without attachments the request goes out as a single JSON PUT. With attachments it
            // is sent as multipart, so the attachment streams travel with the JSON. Attachments
            // must not be null, or this check throws.
            if (request.Attachments.Count == 0)
            {
                return BasicPut<DatasetUploadResponse>("api/datasets/upload", cancellationToken, request);
            }

            var multipartRequestFactory = new DatasetUploadMultipartRequestFactory();
            var multipartRequestStream = multipartRequestFactory.CreateContent(request);
            return BasicMultipart<DatasetUploadResponse>(
                "api/datasets/upload",
                multipartRequestFactory.Boundary,
                multipartRequestStream,
                cancellationToken);
        }

        /// <summary>
        /// Exports all measurements in a dataset.
        /// </summary>
        /// <param name="datasetId">Id of dataset</param>
        /// <param name="measurementDefinitionId">Id of measurement definition</param>
        /// <returns>List of measurements.</returns>
        public Task<List<Measurement>> ExportMeasurements(int datasetId, int measurementDefinitionId, CancellationToken? cancellationToken = null)
        {
            return BasicGet<List<Measurement>>($"api/datasets/{datasetId}/measurements/{measurementDefinitionId}", cancellationToken);
        }

        /// <summary>
        /// Authenticates as the account associated with the given KCS token.
        /// </summary>
        /// <param name="accessToken">The KCS token to authenticate the client with.</param>
        /// <returns>A task</returns>
        internal async Task LoginAsync(KcsToken accessToken, CancellationToken? cancellationToken = null)
        {
            // Login only sets the session cookie in _cookieContainer; the response body is
            // ignored.
            await EmptyPost("api/users/service-login", cancellationToken, accessToken);
        }

        /// <summary>
        /// Logs the current user out by destroying the session.
        /// </summary>
        public Task LogoutAsync(CancellationToken? cancellationToken = null)
        {
            // Logout happens on the client side only: the session cookies are expired and no
            // request is made to the server. Task.WhenAll() with no arguments returns a completed
            // task.
            foreach (Cookie cookie in _cookieContainer.GetCookies(new Uri(BaseUrl)))
            {
                cookie.Expired = true;
            }
            return Task.WhenAll();
        }

        public Task<List<MeasurementWithId>> GetMeasurementsAsync(int datasetId, QueryRequest query, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurements/filter";
            return BasicPost<List<MeasurementWithId>>(uri, cancellationToken, query);
        }

        public Task DeleteMeasurementsAsync(int datasetId, SplitRequest filter, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurements/filter-delete";
            return EmptyPost(uri, cancellationToken, filter);
        }

        public Task HideMeasurementsAsync(int datasetId, SplitRequest filter, CancellationToken? cancellationToken = null)
        {
            // Hiding posts a filter to the outliers route, and unhiding sends a DELETE to the same
            // route with no filter.
            string uri = $"api/datasets/{datasetId}/measurements/outliers";
            return EmptyPost(uri, cancellationToken, filter);
        }

        public Task UnhideMeasurementsAsync(int datasetId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/measurements/outliers";
            return EmptyDelete(uri, cancellationToken);
        }

        public Task<DatasetStatistics> GetDatasetStatistics(int datasetId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/datasets/{datasetId}/statistics";
            return BasicGet<DatasetStatistics>(uri, cancellationToken);
        }

        public Task<DatasetPermissions> GetDatasetPermissionsAsync(int datasetId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/permissions/datasets/{datasetId}";
            return BasicGet<DatasetPermissions>(uri, cancellationToken);
        }

        public Task UpdateDatasetPermissionsAsync(int datasetId, DatasetPermissions permissions, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/permissions/datasets/{datasetId}";
            return EmptyPut(uri, cancellationToken, permissions);
        }

        public Task<Stream> DownloadAttachmentsAsync(int measurementId, CancellationToken? cancellationToken = null)
        {
            string uri = $"api/attachments/{measurementId}/download";
            return FileGet(uri, cancellationToken);
        }

        public Task CreateAttachmentAsync(Stream content, string name, List<int> measurementIds, CancellationToken? cancellationToken = null)
        {
            string uri = "api/attachments/upload";
            var multipartContent = CreateMultipartContent(content, name, measurementIds);
            return FilePost(uri, multipartContent, cancellationToken);
        }

        private MultipartFormDataContent CreateMultipartContent(Stream content, string name, List<int> measurementIds)
        {
            // The string passed here is used as the whole boundary value, including the
            // "boundary=" prefix.
            var multi = new MultipartFormDataContent(
                    "boundary=---011000010111000001101001");
            var fileContent = new StreamContent(content);
            // This overrides the default content type of the file part.
            fileContent.Headers.ContentType = new MediaTypeHeaderValue("multipart/form-data");
            // The server reads the file from the "TestImage" field. Only the file-name part of
            // name is sent, so any directory is dropped.
            multi.Add(fileContent, "TestImage", Path.GetFileName(name));
            // The ids are sent as a JSON array string, for example "[3,7]".
            multi.Add(new StringContent(JsonConvert.SerializeObject(measurementIds)), "measurementIds");
            return multi;
        }
    }
}
