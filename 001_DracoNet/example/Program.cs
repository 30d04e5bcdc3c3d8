/*
 * Compresses a unit cube once as a Draco mesh and once as a point cloud, writes both encodings to
 * files and prints their byte sizes.
 */
using Draco.Net;
using System;
using System.IO;

// A unit cube: 8 corners with normals pointing out from its centre, and 12 triangles.
var position = new float[24];
var normal = new float[24];
for (int i = 0; i < 8; i++)
{
    for (int axis = 0; axis < 3; axis++)
    {
        // Bit number axis of i picks each coordinate, so i = 5 (binary 101) gives the corner (1,
        // 0, 1).
        position[3 * i + axis] = (i >> axis) & 1;
        // Dividing by sqrt(0.75), the length of (±0.5, ±0.5, ±0.5), makes each normal unit length.
        normal[3 * i + axis] = (position[3 * i + axis] - 0.5f) / MathF.Sqrt(0.75f);
    }
}
int[] indices =
{
    0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4,
    2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5,
};

var mesh = Encoder.CompressMesh(Encoder.MeshEncodingOptions.Default, indices, position, normal);
var points = Encoder.CompressPointCloud(Encoder.PointCloudEncodingOptions.Default, position, normal);
File.WriteAllBytes("cube.drc", mesh);
File.WriteAllBytes("points.drc", points);
Console.WriteLine($"cube.drc: {mesh.Length} bytes, points.drc: {points.Length} bytes");
