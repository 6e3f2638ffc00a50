using System;
using System.Reflection;
using System.Resources;

namespace SharedLibrary.Components
{
    /// <summary>
    /// Gives the program's texts by key from the strings resource (RM.resx) of this assembly.
    /// </summary>
    public static class RM
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    // The manifest name of RM.resx depends on how the project embeds it
                    // ("SharedLibrary.Components.RM" or with its folder path), so it is looked up.
                    Assembly assembly = typeof(RM).Assembly;
                    string baseName = typeof(RM).FullName;
                    foreach (string resourceName in assembly.GetManifestResourceNames())
                    {
                        if (resourceName.EndsWith(".RM.resources"))
                        {
                            baseName = resourceName.Substring(0, resourceName.Length - ".resources".Length);
                            break;
                        }
                    }
                    resourceManager = new ResourceManager(baseName, assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// Returns the text for the key in the current UI culture, or null when there is none.
        /// </summary>
        public static string GetString(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            try
            {
                return ResourceManager.GetString(key);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
