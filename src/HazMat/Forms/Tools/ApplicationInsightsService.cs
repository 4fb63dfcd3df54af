/*
 * Wraps an Application Insights telemetry client behind a shared instance: Setup builds the client
 * from an instrumentation key, and user ids, context properties and events then go through it.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;


namespace HazMat.Forms.Tools
{
    public class ApplicationInsightsService
    {
        private static ApplicationInsightsService _instance;
        public static ApplicationInsightsService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ApplicationInsightsService();
                }
                return _instance;
            }
        }

        TelemetryClient _telemetryClient;

        public void Setup(string instrumentationKey)
        {
            var configuration = new TelemetryConfiguration(instrumentationKey);
            _telemetryClient = new TelemetryClient(configuration);
        }

        public void RegisterUserId(string userId)
        {
            // Until Setup has run there is no client, so this and the other calls do nothing
            // instead of failing.
            if (_telemetryClient == null) return;

            // One id fills the authenticated, account and user fields alike.
            this._telemetryClient.Context.User.AuthenticatedUserId = userId;
            this._telemetryClient.Context.User.AccountId = userId;
            this._telemetryClient.Context.User.Id = userId;
        }

        public void AddProperty(string key, string value)
        {
            if (_telemetryClient == null) return;
            // Properties sit on the client context, so they travel with later telemetry; adding an
            // existing key throws.
            this._telemetryClient.Context.Properties.Add(key, value);
        }

        public void TrackEvent(EventTelemetry eventTelemetry)
        {
            if (_telemetryClient == null) return;
            this._telemetryClient.TrackEvent(eventTelemetry);
        }
    }
}
