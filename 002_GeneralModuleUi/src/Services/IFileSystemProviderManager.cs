/*
 * File system access: check whether a file is empty, write text, or write raw bytes.
 */
namespace GeneralModuleUi.Services {
    public interface IFileSystemProviderManager {
        bool IsFileEmpty(string filePath);

        void WriteToFile(string filePath, string csv);

        void WriteBytesToFile(string filePath, byte[] bytes);
    }
}
