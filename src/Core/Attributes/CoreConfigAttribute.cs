/*
 * Core configuration that decides the app's language, with en-GB passed to the base as the
 * default. A language id retriever picks a code from the stored preference or from the device
 * language, matched against the cached Language list. The chosen culture is registered as an
 * MvvmCross singleton CultureInfo. A static flag stops re-registration until
 * SetLanguageId(Language) stores a new code. Any exception while reading the cache is swallowed,
 * leaving the stored code or en-GB in use.
 */
using Freed.Core;
using Freed.Core.Attributes;
using Freed.Core.Modules;
using MvvmCross;
using TorbeZo.Core.BL;
using TorbeZo.Core.BL.Contracts;
using Microsoft.Maui.Storage;
using System;
using System.Globalization;
using System.Linq;

namespace TorbeZo.Core.Attributes
{
    internal class CoreConfigAttribute : CoreConfigurationAttribute
    {
        /// <summary>
        /// Resolved from the IoC container on each access, so the container must be set up before
        /// the language is read.
        /// </summary>
        private static IPreferences Preferences => Mvx.IoCProvider.Resolve<IPreferences>();

        private static string LanguageCode
        {
            get => Preferences.Get<string>("LanguageKey", null);
            set => Preferences.Set("LanguageKey", value);
        }

        /// <summary>
        /// Set once a culture has been registered for a stored code, and cleared when a new
        /// language is chosen.
        /// </summary>
        private static bool HasLanguage { get; set; }

        public CoreConfigAttribute()
            : base(true, "en-GB")
        {
            LanguageIdRetreiver = GetLanguageId;
            DialogsShouldWaitForDialog = true;
        }

        public static void SetLanguageId(Language language)
        {
            LanguageCode = language.Code;
            // Clearing the flag makes the next GetLanguageId call register a CultureInfo for the
            // new code.
            HasLanguage = false;
        }

        public static string GetLanguageId()
        {
            SetLanguageId();

            // Falls back to en-GB when no code is stored, for example when the cache was empty or
            // the lookup threw.
            return LanguageCode ?? "en-GB";
        }

        private static void SetLanguageId()
        {
            if (HasLanguage)
                return;

            try
            {
                var languages = DataCache.GetItems<Language>().ToArray();

                // Nothing is registered and HasLanguage stays false, so the lookup runs again on
                // the next call.
                if (languages.Length == 0)
                    return;

                var language = default(Language);

                if (LanguageCode is not null)
                {
                    // A stored code that is not cached gives null, and en-GB below. The match ignores
                    // case, and the cached code's casing is used.
                    var languageId = languages.FirstOrDefault(i => string.Equals(i.Code, LanguageCode, StringComparison.InvariantCultureIgnoreCase))?.Code;

                    if (languageId is null)
                        Mvx.IoCProvider.RegisterSingleton(new CultureInfo("en-GB"));
                    else
                        Mvx.IoCProvider.RegisterSingleton(new CultureInfo(languageId));

                    HasLanguage = true;
                }
                else
                {
                    // With no stored code, the device language decides. A device language of nl
                    // matches a cached nl-NL, because only the part before the first dash is
                    // compared. Otherwise en-GB is used, and otherwise the first cached language.
                    var currentIsoCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

                    language = languages.FirstOrDefault(i => string.Equals(i.Code?.Split("-")[0], currentIsoCode, StringComparison.CurrentCultureIgnoreCase)) ??
                               languages.FirstOrDefault(i => i.Code == "en-GB") ??
                               languages.FirstOrDefault();

                    if (language is null)
                        return;

                    // Storing the code sends the next call into the stored-code branch, which sets
                    // HasLanguage.
                    LanguageCode = language.Code;

                    Mvx.IoCProvider.RegisterSingleton(string.IsNullOrEmpty(language.Code)
                        ? new CultureInfo("en-GB")
                        : new CultureInfo(language.Code));
                }
            }
            catch
            {
            }
        }
    }
}
