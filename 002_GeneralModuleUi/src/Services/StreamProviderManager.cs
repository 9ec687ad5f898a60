/*
 * Opens a file for text reading; the caller must dispose the returned reader.
 */
using System.IO;

namespace GeneralModuleUi.Services
{
    public class StreamProviderManager : IStreamProviderManager
    {
        public StreamReader GetReader(string filePath)
        {
            return new StreamReader(filePath);
        }
    }
}
