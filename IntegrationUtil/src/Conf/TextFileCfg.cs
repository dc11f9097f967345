using System;

namespace IntegrationUtil.Conf
{
    /// <summary>
    /// Where the Valnetra settings file lives. Paths are joined with "\\" like the JSON files
    /// saved beside it.
    /// </summary>
    public static class TextFileCfg
    {
        public static readonly string DefaultValnetraSettingsPath =
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Dorbelia\\Valnetra";

        /// <summary>
        /// Empty while the default file is used.
        /// </summary>
        private static string mFullSettingsPath = string.Empty;

        /// <summary>
        /// The settings file with its name, or only its folder.
        /// </summary>
        public static string GetFullSettingsPath(bool includeFileName)
        {
            string path = (mFullSettingsPath.Length > 0) ? mFullSettingsPath : DefaultValnetraSettingsPath + "\\" + CfgDefaults.ValnetraSettingsFileName;
            return includeFileName ? path : path.Substring(0, Math.Max(0, path.LastIndexOfAny(new[] { '\\', '/' })));
        }

        /// <summary>
        /// Points the Valnetra settings at another file; an empty path goes back to the default one.
        /// </summary>
        public static void SetFullSettingsPath(string fullPath)
        {
            mFullSettingsPath = fullPath ?? string.Empty;
        }
    }
}
