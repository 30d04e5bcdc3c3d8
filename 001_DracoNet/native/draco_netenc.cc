// draco_netenc: the native half of Draco.Net. Builds a Draco mesh or point cloud from the arrays that
// Encoder.cs passes and encodes it; returns the length of a malloc'd copy of the bytes (0 on failure).
#include <cstdlib>
#include <cstring>

#include "draco/compression/encode.h"

using namespace draco;

// Mirrors Encoder.MeshEncodingOptions and Encoder.PointCloudEncodingOptions, field for field.
struct EncodingOptions {
  int encoder_speed, decoder_speed, quantization_position, quantization_normal,
      quantization_tex_coord, quantization_color, encoding_method;
};

// Adds an attribute of num_components values a point, read from data; absent when data is null.
static void AddAttribute(PointCloud &pc, GeometryAttribute::Type type, DataType data_type,
                         int num_components, const void *data) {
  if (data == nullptr) return;
  const int stride = num_components * DataTypeLength(data_type);
  GeometryAttribute ga;
  ga.Init(type, nullptr, num_components, data_type, data_type == DT_UINT8, stride, 0);
  PointAttribute *att = pc.attribute(pc.AddAttribute(ga, true, pc.num_points()));
  for (PointIndex::ValueType i = 0; i < pc.num_points(); ++i)
    att->SetAttributeValue(AttributeValueIndex(i), static_cast<const char *>(data) + i * stride);
}

// Gives pc num_vertices points with their positions, and normals and colours where given; false
// when there are none, since Draco crashes on an empty point cloud.
static bool AddPoints(PointCloud &pc, int num_vertices, void **dest, const float *positions,
                      const float *normals, const unsigned char *colors32) {
  *dest = nullptr;
  if (num_vertices <= 0) return false;
  pc.set_num_points(num_vertices);
  AddAttribute(pc, GeometryAttribute::POSITION, DT_FLOAT32, 3, positions);
  AddAttribute(pc, GeometryAttribute::NORMAL, DT_FLOAT32, 3, normals);
  AddAttribute(pc, GeometryAttribute::COLOR, DT_UINT8, 4, colors32);
  return true;
}

static int Encode(const PointCloud &pc, const Mesh *mesh, EncodingOptions o, void **dest) {
  Encoder encoder;
  encoder.SetSpeedOptions(o.encoder_speed, o.decoder_speed);
  encoder.SetAttributeQuantization(GeometryAttribute::POSITION, o.quantization_position);
  encoder.SetAttributeQuantization(GeometryAttribute::NORMAL, o.quantization_normal);
  encoder.SetAttributeQuantization(GeometryAttribute::TEX_COORD, o.quantization_tex_coord);
  encoder.SetAttributeQuantization(GeometryAttribute::COLOR, o.quantization_color);
  encoder.SetEncodingMethod(o.encoding_method);
  EncoderBuffer buffer;
  Status status = mesh ? encoder.EncodeMeshToBuffer(*mesh, &buffer)
                       : encoder.EncodePointCloudToBuffer(pc, &buffer);
  if (!status.ok() || buffer.size() == 0) return 0;
  *dest = malloc(buffer.size());
  memcpy(*dest, buffer.data(), buffer.size());
  return static_cast<int>(buffer.size());
}

extern "C" {

int CompressMesh(int num_faces, int num_vertices, void **dest, const int *indices,
                 const float *positions, const float *normals, const unsigned char *colors32,
                 const float *tx_coords, EncodingOptions options) {
  Mesh mesh;
  if (!AddPoints(mesh, num_vertices, dest, positions, normals, colors32)) return 0;
  AddAttribute(mesh, GeometryAttribute::TEX_COORD, DT_FLOAT32, 2, tx_coords);
  for (int f = 0; f < num_faces; ++f)
    mesh.AddFace({PointIndex(indices[3 * f]), PointIndex(indices[3 * f + 1]),
                  PointIndex(indices[3 * f + 2])});
  return Encode(mesh, &mesh, options, dest);
}

int CompressPointCloud(int num_vertices, void **dest, const float *positions, const float *normals,
                       const unsigned char *colors32, EncodingOptions options) {
  PointCloud pc;
  return AddPoints(pc, num_vertices, dest, positions, normals, colors32)
             ? Encode(pc, nullptr, options, dest) : 0;
}

void Free(void *dest) { free(dest); }
}
