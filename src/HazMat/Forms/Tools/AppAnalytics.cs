/*
 * Turns app events into Application Insights EventTelemetry objects and sends them through
 * ApplicationInsightsService. Each helper picks an event name and a property dictionary, then
 * calls TrackEvent. TrackEvent adds platform, appkey and the current user's email before copying
 * in the caller's properties and metrics. AppKey and Platform are read from AppState once, when
 * the type initializes, so later changes to those AppState values are not picked up.
 */
using Microsoft.ApplicationInsights.DataContracts;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace HazMat.Forms.Tools
{
    public static class AppAnalytics
    {
        /// <summary>
        /// Captured once during static initialization; a null value becomes an empty string so the
        /// "appkey" and "platform" properties always have a value.
        /// </summary>
        private static readonly string AppKey = AppState.Instance.AppKey ?? "";
        private static readonly string Platform = AppState.Instance.AppPlatform ?? "";

        public static void Login(string email)
        {
            // A null or empty email skips both user registration and the event.
            if (string.IsNullOrEmpty(email))
            {
                return;
            }
            // The user id is registered with the service before the login event is sent.
            ApplicationInsightsService.Instance.RegisterUserId(email);

            Dictionary<string, string> eventProperties = new Dictionary<string, string> {
                { nameof(email), email },
            };
            TrackEvent("login", eventProperties);
        }

        /// <summary>
        /// With the default argument the "reason" property is sent as an empty string rather than
        /// being left out.
        /// </summary>
        public static void BuyClick(string message = "")
        {
            var eventName = "buyclick";
            var eventProperties = new Dictionary<string, string>
            {
                { "reason", message },
            };
            AppAnalytics.TrackEvent(eventName, eventProperties);
        }

        /// <summary>
        /// Shares the "purchase" event name with TrackPurchase; the two are told apart by the
        /// status property, "failed" here and "success" there.
        /// </summary>
        public static void TrackPurchaseWithError(PurchaseType type, string message = "")
        {
            var eventName = "purchase";
            var eventProperties = new Dictionary<string, string>
            {
                { "type", type.ToString() },
                { "status", "failed" },
                { "reason", message },
            };
            AppAnalytics.TrackEvent(eventName, eventProperties);
        }

        public static void TrackUpgrade()
        {
            TrackEvent("upgrade");
        }

        public static void TrackPurchase(PurchaseType type, string name = "")
        {
            var eventName = "purchase";
            var eventProperties = new Dictionary<string, string>
            {
                { "type", type.ToString() },
                { "status", "success" },
                { "name", name },
            };
            AppAnalytics.TrackEvent(eventName, eventProperties);
        }


        public static void TrackKeyMetric()
        {
            TrackEvent("keymetric");
        }

        /* For Register Event */
        public static void Register(string email)
        {
            Dictionary<string, string> eventProperties = new Dictionary<string, string> {
                { nameof(email), email },
            };
            TrackEvent("register", eventProperties);
        }

        /// <summary>
        /// Source and StackTrace can be null, and those nulls are passed on as property values. A
        /// null ex throws at the first property access.
        /// </summary>
        public static void TrackCrash(Exception ex)
        {
            Dictionary<string, string> eventProperties = new Dictionary<string, string> {
                { "message", ex.Message },
                { "source", ex.Source },
                { "stacktrace", ex.StackTrace },
            };

            TrackEvent("crash", eventProperties);
        }

        /// <summary>
        /// Merges properties in a fixed order: platform and appkey first, username when a user is
        /// set, then the caller's entries.
        /// </summary>
        public static void TrackEvent(
            string eventName, Dictionary<string, string> eventProperties = null,
            Dictionary<string, double> eventMetrics = null)
        {
            // A null or empty name drops the event silently.
            if (string.IsNullOrEmpty(eventName))
            {
                return;
            }


            var mergedEventProperties = new Dictionary<string, string>
            {
                { "platform", Platform },
                { "appkey", AppKey },
            };

            // "username" is only present while AppState has a current user, so events sent before
            // login carry no user.
            if (AppState.Instance.CurrentUser != null)
            {
                mergedEventProperties.Add("username", AppState.Instance.CurrentUser?.Email);
            }

            if (eventProperties != null)
            {
                foreach (var p in eventProperties)
                {
                    // Dictionary.Add throws ArgumentException on a duplicate key. A caller
                    // property named "platform", "appkey" or "username" (the last one when a user
                    // is set) would therefore make the call throw instead of sending.
                    mergedEventProperties.Add(p.Key, p.Value);
                }
            }

            var analyticsEvent = new EventTelemetry(eventName);
            foreach (var p in mergedEventProperties)
            {
                analyticsEvent.Properties.Add(p);
            }

            // Metrics are copied unchanged; with no metrics argument the telemetry carries
            // properties only.
            if (eventMetrics != null)
            {
                foreach (var m in eventMetrics)
                {
                    analyticsEvent.Metrics.Add(m);
                }
            }

            ApplicationInsightsService.Instance.TrackEvent(analyticsEvent);
        }

        /// <summary>
        /// Reports the short type name of the shown view as the "event" property of a
        /// "view-selection" event. A null view sends nothing.
        /// </summary>
        public static void SelectView(object view)
        {
            if (view == null)
            {
                return;
            }
            var contentTypeName = view.GetType().ToString();
            if (contentTypeName.Contains("."))
            {
                // Keeps only the text after the last dot. Example: "HazMat.Forms.Views.MainPage"
                // becomes "MainPage".
                contentTypeName = contentTypeName.Remove(0, contentTypeName.LastIndexOf('.') + 1);
            }

            Dictionary<string, string> eventProperties = new Dictionary<string, string> {
                { "event", contentTypeName }
            };
            TrackEvent("view-selection", eventProperties);
        }
    }
}
