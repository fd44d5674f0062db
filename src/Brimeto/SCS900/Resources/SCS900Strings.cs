/*
 * Exposes one static ResourceManager for this assembly's SCS900Strings resources, with a settable
 * static culture that starts null.
 */
using System.Globalization;
using System.Resources;

namespace Brimeto.SCS900.Resources
{
    internal class SCS900Strings
    {
        /// <summary>
        /// The base name must match the embedded resource name, or lookups throw
        /// MissingManifestResourceException.
        /// </summary>
        private static ResourceManager resourceMan = new ResourceManager(
            "Brimeto.SCS900.Resources.SCS900Strings", typeof(SCS900Strings).Assembly);
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
