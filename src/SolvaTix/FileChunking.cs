using System;
using System.IO;

namespace SolvaTix
{
    /// <summary>
    /// Splits a file into upload parts numbered from 1; part 0 is empty and asks the server to
    /// finish the upload.
    /// </summary>
    public static class FileChunking
    {
        public const int CHUNK_SIZE = 512000;

        public static int GetFileLength(string path)
        {
            return (int)new FileInfo(path).Length;
        }

        public static int GetFilePartsCount(string path)
        {
            // Ceiling division with at least one part. 1,200,000 bytes gives (1,200,000 + 511,999)
            // / 512,000 = 3 parts, and an empty file gives 1.
            return Math.Max(1, (GetFileLength(path) + CHUNK_SIZE - 1) / CHUNK_SIZE);
        }

        public static byte[] GetFileChunk(string path, int chunk, int numchunks)
        {
            // Part 0, or any part outside 1..numchunks, is an empty array.
            if (chunk < 1 || chunk > numchunks)
            {
                return new byte[0];
            }
            using (FileStream fs = File.OpenRead(path))
            {
                long offset = (long)(chunk - 1) * CHUNK_SIZE;
                // Every part but the last is CHUNK_SIZE bytes. For 1,200,000 bytes, part 3 holds
                // 1,200,000 - 1,024,000 = 176,000.
                byte[] data = new byte[Math.Max(0, Math.Min(CHUNK_SIZE, fs.Length - offset))];
                fs.Seek(offset, SeekOrigin.Begin);
                int read = 0;
                // Read may return fewer bytes than asked, so it repeats until the buffer is full.
                while (read < data.Length)
                {
                    read += fs.Read(data, read, data.Length - read);
                }
                return data;
            }
        }
    }
}
