/*
 * Tests the Draco encoder on a tetrahedron: compressed bytes go through the external draco_decoder
 * program into an .obj file, whose vertex, face, normal and texture-coordinate lines are counted.
 * Other tests read the header's method byte directly and check that failing input throws with the
 * expected messages. The round-trip tests need Process.Start to find draco_decoder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Draco.Net.Tests
{
    public class EncoderTests
    {
        // A tetrahedron: 4 vertices, 4 faces.
        private static readonly int[] Indices = { 0, 2, 1, 0, 1, 3, 0, 3, 2, 1, 2, 3 };
        private static readonly float[] Position = { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        private static readonly float[] Normal = { -1, -1, -1, 1, 0, 0, 0, 1, 0, 0, 0, 1 };
        /// <summary>
        /// Four (u, v) pairs, one for each of the four vertices.
        /// </summary>
        private static readonly float[] TexCoord = { 0, 0, 1, 0, 0, 1, 1, 1 };

        // Reads the bytes back with draco_decoder and counts the .obj lines that start with each prefix.
        private static int[] Decode(byte[] drc, params string[] prefixes)
        {
            // GetTempFileName creates an empty file, so the .drc and .obj names are built from it,
            // and all three files are deleted afterwards.
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file + ".drc", drc);
            using (var decoder = Process.Start("draco_decoder", $"-i {file}.drc -o {file}.obj"))
            {
                // The .obj must be completely written before it is read below.
                decoder.WaitForExit();
            }
            var lines = File.ReadAllLines(file + ".obj");
            foreach (var f in new[] { file, file + ".drc", file + ".obj" }) File.Delete(f);
            // The prefixes passed in end with a space, so "v " does not also count "vt " or "vn "
            // lines.
            return prefixes.Select(p => lines.Count(l => l.StartsWith(p))).ToArray();
        }

        [Fact]
        public void CompressMeshDecodesToItsVerticesFacesAndTexCoords()
        {
            var drc = Encoder.CompressMesh(Encoder.MeshEncodingOptions.Default, Indices, Position, texCoord: TexCoord);
            // The tetrahedron should come back with 4 vertices, 4 faces and 4 texture coordinates.
            Assert.Equal(new[] { 4, 4, 4 }, Decode(drc, "v ", "f ", "vt "));
        }

        [Fact]
        public void CompressPointCloudDecodesToItsPointsAndNormals()
        {
            var drc = Encoder.CompressPointCloud(Encoder.PointCloudEncodingOptions.Default, Position, Normal);
            // A point cloud has no connectivity, so no face lines are expected.
            Assert.Equal(new[] { 4, 0, 4 }, Decode(drc, "v ", "f ", "vn "));
        }

        // The Draco header's ninth byte is the encoding method.
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void HeaderMethodFollowsEncodingMethod(int method)
        {
            var mesh = Encoder.MeshEncodingOptions.Default;
            mesh.EncodingMethod = (Encoder.MeshEncodingMethod)method;
            // Index 8 is the ninth byte; cases 0 and 1 are each cast to both enums.
            Assert.Equal(method, Encoder.CompressMesh(mesh, Indices, Position, Normal)[8]);
            var points = Encoder.PointCloudEncodingOptions.Default;
            points.EncodingMethod = (Encoder.PointCloudEncodingMethod)method;
            Assert.Equal(method, Encoder.CompressPointCloud(points, Position, Normal)[8]);
        }

        [Fact]
        public void FailuresThrow()
        {
            var empty = new float[0];
            // Empty indices and positions give no mesh to encode, so the exact failure message is
            // checked.
            var mesh = Assert.Throws<Exception>(() => Encoder.CompressMesh(Encoder.MeshEncodingOptions.Default, new int[0], empty));
            Assert.Equal("Failed to create compressed draco mesh", mesh.Message);
            var points = Assert.Throws<Exception>(() => Encoder.CompressPointCloud(Encoder.PointCloudEncodingOptions.Default, empty));
            Assert.Equal("Failed to create compressed draco point cloud", points.Message);
            var options = Encoder.MeshEncodingOptions.Default;
            // The test expects 31 position quantization bits to be rejected with an exception.
            options.QuantizationPosition = 31;
            Assert.Throws<Exception>(() => Encoder.CompressMesh(options, Indices, Position));
        }
    }
}
