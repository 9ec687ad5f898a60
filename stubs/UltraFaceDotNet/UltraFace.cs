// Stand-in for UltraFaceDotNet (a face detector on ncnn; not served, and its network can't be
// written small), written from its callers: a plain detector that returns the faces a test gives
// for its model file.
using System;
using System.Collections.Generic;

namespace UltraFaceDotNet
{
    /// <summary>The model files and the detector's input size, threads and score threshold.</summary>
    public class UltraFaceParameter
    {
        public string BinFilePath { get; set; }
        public string ParamFilePath { get; set; }
        public int InputWidth { get; set; }
        public int InputLength { get; set; }
        public int NumThread { get; set; }
        public float ScoreThreshold { get; set; }
    }

    /// <summary>A detected face: its top-left (X1, Y1) and bottom-right (X2, Y2) corners in pixels.</summary>
    public class FaceInfo
    {
        public float X1 { get; set; }
        public float Y1 { get; set; }
        public float X2 { get; set; }
        public float Y2 { get; set; }
    }

    public class UltraFace : IDisposable
    {
        /// <summary>The faces the simulated detector finds, by its model's .bin file.</summary>
        public static readonly Dictionary<string, FaceInfo[]> Faces = new Dictionary<string, FaceInfo[]>();

        private readonly UltraFaceParameter _parameter;
        private bool _disposed;

        private UltraFace(UltraFaceParameter parameter)
        {
            _parameter = parameter;
        }

        public static UltraFace Create(UltraFaceParameter parameter) => new UltraFace(parameter);

        public IEnumerable<FaceInfo> Detect(NcnnDotNet.Mat image)
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(UltraFace));
            return Faces.TryGetValue(_parameter.BinFilePath, out var faces) ? faces : new FaceInfo[0];
        }

        public void Dispose() => _disposed = true;
    }
}
