/*
 * Display name and culture code for one entry in AvailableLanguages.
 */
namespace NorbeRio
{
    public class LanguageDetails
    {
        public string LanguageFullName { get; set; }
        public string LanguageCultureName { get; set; }
    }
}
