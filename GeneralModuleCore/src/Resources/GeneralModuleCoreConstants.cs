using System;

namespace GeneralModuleCore.Resources
{
    public static class GeneralModuleCoreConstants
    {
        public static byte[] SubArray(byte[] source, int index, int length)
        {
            var result = new byte[length];
            // Array.Copy throws if index + length runs past the end of source.
            Array.Copy(source, index, result, 0, length);
            return result;
        }
    }
}
