using System;
using System.IO;

namespace SolvaTix
{
    /// <summary>
    /// The Assets folder that ships beside the program.
    /// </summary>
    public static class AssetManager
    {
        public static string GetFolder()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets");
        }

        public static Stream Open(string relativePath)
        {
            return File.OpenRead(Path.Combine(GetFolder(), relativePath));
        }
    }
}
