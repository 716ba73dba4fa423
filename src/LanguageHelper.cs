using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web;

namespace NorbeRio
{
    public class LanguageHelper
    {
        /// <summary>
        /// List of supported languages
        /// </summary>
        public static List<LanguageDetails> AvailableLanguages = new List<LanguageDetails>()
        {
            new LanguageDetails() { LanguageFullName ="English", LanguageCultureName="en" },
            new LanguageDetails() { LanguageFullName ="Español", LanguageCultureName="es" },
        };

        /// <summary>
        /// Check user language is supported app language
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static bool IsLanguageAvailable(string language)
        {
            // Exact, case-sensitive match: "EN", "en-US" or null all count as unavailable.
            if (AvailableLanguages.Where(a => a.LanguageCultureName.Equals(language)).FirstOrDefault() == null)
                return false;
            return true;
        }

        /// <summary>
        /// if user language is not suported app language , then return default value
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultLanguage()
        {
            // The first list entry is the default, so list order matters.
            return AvailableLanguages[0].LanguageCultureName;
        }

        /// <summary>
        /// Set App Language by user language
        /// </summary>
        /// <param name="language"></param>
        public void SetLanguage(string language)
        {
            try
            {
                if (!IsLanguageAvailable(language))
                {
                    language = GetDefaultLanguage();
                }
                // CurrentCulture gets the specific culture for the neutral name, e.g. "en" becomes
                // "en-US".
                var culture = new CultureInfo(language);
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(culture.Name);
            }
            catch (Exception ex)
            {
                // Rethrows through HandleException, so callers see the failure.
                LogHelper.HandleException(this.GetType().Name, "SetLanguage", ex);
            }
        }
    }
}
