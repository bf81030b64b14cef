// Stand-in for the LUE framework's IO helpers: embedded resources and path joining.
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace LUE.IO
{
    public static class Resource
    {
        /// <summary>
        /// The text of the calling assembly's embedded resource of that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string AsString(string path) => AsString(Assembly.GetCallingAssembly(), path);

        internal static string AsString(Assembly assembly, string path)
        {
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(path)))
            {
                return reader.ReadToEnd();
            }
        }
    }

    public static class PathExtensions
    {
        public static string Combine(string path1, string path2) => Path.Combine(path1, path2);
    }
}
