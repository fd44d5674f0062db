/*
 * Keeps two paths process-wide, set by Initialize and cleared by Destroy; only ResourcePath can be
 * read. GameEngine reads it as its content root during construction, so Initialize goes first.
 */
namespace Brimeto.SCS900.Resources
{
    public static class ResourceConfig
    {
        private static string resourcePath;
        private static string imagePath;

        public static string ResourcePath
        {
            get
            {
                return resourcePath;
            }
        }

        public static void Initialize(string resourcePath, string imagePath)
        {
            ResourceConfig.resourcePath = resourcePath;
            ResourceConfig.imagePath = imagePath;
        }

        public static void Destroy()
        {
            resourcePath = null;
            imagePath = null;
        }
    }
}
