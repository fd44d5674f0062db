/*
 * Describes the interface languages: a fixed table of ids with display names, and instances that
 * carry only a CultureInfo, made through CreateFromSupportedLanguage. Program.SetLanguage returns
 * such an instance, with en-US when asked for an unknown id.
 */
using System.Globalization;

namespace Brimeto.SCS900.UI
{
    public class SCS900Language
    {
        public class LanguageInfo
        {
            private string m_id;
            private string m_displayName;

            public LanguageInfo(string id, string displayName)
            {
                m_id = id;
                m_displayName = displayName;
            }

            public string ID
            {
                get
                {
                    return m_id;
                }
            }

            public string DisplayName
            {
                get
                {
                    return m_displayName;
                }
            }
        }

        /// <summary>
        /// The getter returns this array itself, so writing into it changes the table for all
        /// callers.
        /// </summary>
        private static LanguageInfo[] supportedLanguagesForROW = new LanguageInfo[]
        {
            new LanguageInfo("en-US", "English"),
            new LanguageInfo("de-DE", "Deutsch")
        };

        private CultureInfo m_culture;

        public static LanguageInfo[] SupportedLanguagesForROW
        {
            get
            {
                return supportedLanguagesForROW;
            }
        }

        public CultureInfo ResourceManagerCulture
        {
            get
            {
                return m_culture;
            }
        }

        /// <summary>
        /// displayName is not stored; the culture is kept as given, including null.
        /// </summary>
        public static SCS900Language CreateFromSupportedLanguage(CultureInfo culture, string displayName)
        {
            SCS900Language language = new SCS900Language();
            language.m_culture = culture;
            return language;
        }
    }
}
