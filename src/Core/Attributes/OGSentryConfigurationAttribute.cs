/*
 * Sentry configuration that supplies a DSN per device platform and an environment name. The name
 * comes from the registered EnvironmentService and defaults to production.
 */
using System;
using Freed.Core.Sentry.Attributes;
using MvvmCross;
using TorbeZo.Core.BL;
using TorbeZo.Core.Services;
using Microsoft.Maui.Devices;
using TorbeZo.Core.Common;

namespace TorbeZo.Core.Attributes
{
    internal class OGSentryConfigurationAttribute : SentryConfigurationAttribute
    {
        public OGSentryConfigurationAttribute()
        {
            DnsFunc = GetDns;
            EnvironmentFunc = GetEnvironment;
        }

        private string GetDns()
        {
            // Every platform other than Android gets the iOS DSN.
            if (DeviceInfo.Platform == DevicePlatform.Android)
                return "YOUR_ANDROID_SENTRY_DSN";

            return "YOUR_IOS_SENTRY_DSN";
        }

        public static string GetEnvironment()
        {
            var environment = TorbeZo.Core.Common.Environment.Production;

            // The null-conditional handles an IoC provider that does not exist yet. With no
            // provider or no EnvironmentService, production is reported.
            if (Mvx.IoCProvider?.TryResolve(out EnvironmentService service) ?? false)
                environment = service.Environment;

            return GetEnvironment(environment);
        }

        public static string GetEnvironment(TorbeZo.Core.Common.Environment environment)
        {
            // Maps the enum to lowercase environment names, and any other value is reported as
            // production.
            return environment switch
            {
                TorbeZo.Core.Common.Environment.Production => "production",
                TorbeZo.Core.Common.Environment.Accept => "accept",
                TorbeZo.Core.Common.Environment.Test => "test",
                _ => "production"
            };
        }
    }
}
