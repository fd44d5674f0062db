/*
 * Holds only a resource name and looks the text up each time ToString runs, through a
 * ResourceManager and culture kept in static fields shared by every instance. Changing either
 * static changes the text of instances created earlier. While ResourceManager is null, ToString
 * throws NullReferenceException.
 */
using System.Globalization;
using System.Resources;

namespace Brimeto.Notelib
{
    /// <summary>
    /// A string given by its resource name and looked up when it is shown.
    /// </summary>
    public class NLResourceSmartString
    {
        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;
        private string m_name;

        public NLResourceSmartString(string name)
        {
            m_name = name;
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                return resourceManager;
            }
            set
            {
                resourceManager = value;
            }
        }

        public static CultureInfo ResourceCulture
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

        public override string ToString()
        {
            // A null resourceCulture makes GetString use the current UI culture.
            return resourceManager.GetString(m_name, resourceCulture);
        }
    }
}
