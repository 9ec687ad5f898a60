/*
 * Thin file-system wrappers: both writes replace any existing file, and IsFileEmpty reads the file
 * length, so a missing file throws FileNotFoundException.
 */
using System.IO;

namespace GeneralModuleUi.Services
{
    public class FileSystemProviderManager : IFileSystemProviderManager
    {
        public bool IsFileEmpty(string filePath)
        {
            return new FileInfo(filePath).Length.Equals(0);
        }

        public void WriteToFile(string filePath, string csv)
        {
            File.WriteAllText(filePath, csv);
        }

        public void WriteBytesToFile(string filePath, byte[] bytes)
        {
            File.WriteAllBytes(filePath, bytes);
        }
    }
}
