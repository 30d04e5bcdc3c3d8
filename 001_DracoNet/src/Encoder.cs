/*
 * Compresses triangle meshes and point clouds by passing managed arrays to the native draco_netenc
 * library through P/Invoke. Each public wrapper works out element counts from the array lengths
 * and calls the native entry point, which returns a byte count and a pointer to a natively
 * allocated buffer. The wrapper copies that buffer into a managed byte array and then hands the
 * pointer back to the native Free.
 */
using System;
using System.Runtime.InteropServices;

namespace Draco.Net
{
    public static class Encoder
    {
        public enum MeshEncodingMethod
        {
            Sequential,
            Edgebreaker,
        }

        public enum PointCloudEncodingMethod
        {
            Sequential,
            KdTree,
        }

        /// <summary>
        /// Passed by value to the native CompressMesh, so with the default sequential struct layout
        /// the field declaration order, not the initializer order, must match what the native side
        /// reads.
        /// </summary>
        public struct MeshEncodingOptions
        {
            public static MeshEncodingOptions Default = new MeshEncodingOptions
            {
                DecoderSpeed = 5,
                EncoderSpeed = 5,
                QuantizationPosition = 14,
                QuantizationNormal = 7,
                QuantizationTexCoord = 10,
                QuantizationColor = 8,
                EncodingMethod = MeshEncodingMethod.Edgebreaker,
            };
            public int EncoderSpeed;
            public int DecoderSpeed;
            public int QuantizationPosition;
            public int QuantizationNormal;
            public int QuantizationTexCoord;
            public int QuantizationColor;
            public MeshEncodingMethod EncodingMethod;
        }

        /// <summary>
        /// Marshalled by value in the same way as the mesh options, so field order and types must
        /// match the native layout.
        /// </summary>
        public struct PointCloudEncodingOptions
        {
            public static PointCloudEncodingOptions Default = new PointCloudEncodingOptions
            {
                DecoderSpeed = 5,
                EncoderSpeed = 5,
                QuantizationPosition = 14,
                QuantizationNormal = 7,
                QuantizationTexCoord = 10,
                QuantizationColor = 8,
                EncodingMethod = PointCloudEncodingMethod.KdTree,
            };
            public int EncoderSpeed;
            public int DecoderSpeed;
            public int QuantizationPosition;
            public int QuantizationNormal;
            public int QuantizationTexCoord;
            public int QuantizationColor;
            public PointCloudEncodingMethod EncodingMethod;
        }

        /// <summary>
        /// Returns the compressed size in bytes and writes a native buffer pointer to dest, and
        /// that buffer must later be released through Free.
        /// </summary>
        [DllImport("draco_netenc", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CompressMesh(int num_faces, int num_vertices, out IntPtr dest,
            [MarshalAs(UnmanagedType.LPArray)]int[] indices,
            [MarshalAs(UnmanagedType.LPArray)]float[] positions,
            [MarshalAs(UnmanagedType.LPArray)]float[] normals,
            [MarshalAs(UnmanagedType.LPArray)]byte[] colors32,
            [MarshalAs(UnmanagedType.LPArray)]float[] tx_coords,
            MeshEncodingOptions encodingOptions);

        [DllImport("draco_netenc", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CompressPointCloud(int num_vertices, out IntPtr dest,
            [MarshalAs(UnmanagedType.LPArray)]float[] positions,
            [MarshalAs(UnmanagedType.LPArray)]float[] normals,
            [MarshalAs(UnmanagedType.LPArray)]byte[] colors32,
            PointCloudEncodingOptions encodingOptions);

        [DllImport("draco_netenc", CallingConvention = CallingConvention.Cdecl)]
        private static extern void Free(IntPtr dest);

        /// <summary>
        /// Counts assume triangles and xyz triples. For example, 12 indices and 24 position floats
        /// give 4 faces and 8 vertices. Omitted attribute arrays are passed to native code as null.
        /// </summary>
        public static byte[] CompressMesh(MeshEncodingOptions encodingOptions, int[] indices, float[] position, float[] normal = null, byte[] color32 = null, float[] texCoord = null)
        {
            IntPtr res;
            var size = CompressMesh(indices.Length / 3, position.Length / 3, out res, indices, position, normal,
                color32, texCoord, encodingOptions);
            // A non-positive size is treated as native failure, and nothing is copied.
            if (size <= 0)
            {
                throw new Exception("Failed to create compressed draco mesh");
            }
            byte[] arr = new byte[size];
            // The copy must come before Free, because the native memory cannot be read once it has
            // been released.
            Marshal.Copy(res, arr, 0, size);
            Free(res);
            return arr;
        }
        public static byte[] CompressPointCloud(PointCloudEncodingOptions encodingOptions, float[] position, float[] normal = null, byte[] color32 = null)
        {
            IntPtr res;
            // Each point takes three position floats, so 30 floats give 10 points.
            var size = CompressPointCloud(position.Length / 3, out res, position, normal, color32, encodingOptions);
            if (size <= 0)
            {
                throw new Exception("Failed to create compressed draco point cloud");
            }
            byte[] arr = new byte[size];
            Marshal.Copy(res, arr, 0, size);
            Free(res);
            return arr;
        }
    }
}
