using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace SolvaTix
{
    public static class Zip
    {
        /// <summary>
        /// Packs the files, each under its own name, into a new zip; a zip that fails is removed.
        /// </summary>
        public static bool ZipFiles(IEnumerable<string> files, string zipPath)
        {
            try
            {
                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                }
                using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                {
                    foreach (string file in files)
                    {
                        archive.CreateEntryFromFile(file, Path.GetFileName(file));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("ZipFiles exception: " + ex.ToString());
                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                }
                return false;
            }
        }

        /// <summary>
        /// A results zip holds one .txt results file; any other entry but an email alerts list is
        /// an attachment.
        /// </summary>
        public static void CheckContents(string zipPath, out bool containsAttachment, out bool containsEmailAlert)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                var names = archive.Entries.Select(e => e.Name).ToList();
                containsEmailAlert = names.Any(n => n.EndsWith(Constants.EMAIL_ALERTS_EXT));
                containsAttachment = names.Any(n => !n.EndsWith(Constants.EMAIL_ALERTS_EXT) && !n.EndsWith(".txt"));
            }
        }

        /// <summary>
        /// Unpacks the zip into the folder, replacing files that are already there.
        /// </summary>
        public static bool UnzipFile(string zipPath, string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries.Where(e => e.Name != string.Empty))
                    {
                        string target = Path.Combine(folder, entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        entry.ExtractToFile(target, true);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logging.Instance.LogMessage("UnzipFile exception: " + ex.ToString());
                return false;
            }
        }
    }
}
