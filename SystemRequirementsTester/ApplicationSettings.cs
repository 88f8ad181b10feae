using System.Reflection;

namespace SystemRequirementsTester
{
    /// <summary>
    /// The program's name and version, read from its assembly attributes.
    /// </summary>
    internal static class ApplicationSettings
    {
        public static string ApplicationName
        {
            get { return typeof(ApplicationSettings).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product; }
        }

        public static string ApplicationVersion
        {
            get { return typeof(ApplicationSettings).Assembly.GetName().Version.ToString(); }
        }
    }
}
