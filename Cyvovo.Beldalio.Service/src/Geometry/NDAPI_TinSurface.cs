/*
 * Represents a triangulated surface on top of NDAPI_Surface as a vertex list, an index list and an
 * optional bounded-surface boundary. Encode writes the base data, then a boundary flag followed by
 * the boundary when present, then the counted indexes, then the counted vertices as raw x, y, z
 * doubles. Decode reads the same order. StreamSize adds up the same parts so a buffer can be sized
 * before encoding.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;
#pragma warning disable 1591

namespace Cyvovo.Beldalio.Service.Geometry
{
  public class NDAPI_TinSurface : NDAPI_Surface
  {
    public NDAPI_TinSurface() : base(8u)
    {
    }

    /// <summary>
    /// These lists are filled either by replacing them through the setters or by appending with
    /// AddIndex and AddVertex.
    /// </summary>
    protected List<uint> m_indexes = new List<uint>();
    public List<uint> Indexes
    {
      set { m_indexes = value; }
      get { return m_indexes; }
    }

    protected List<NDAPI_Point> m_vertexes = new List<NDAPI_Point>();
    public List<NDAPI_Point> Vertexes
    {
      set { m_vertexes = value; }
      get { return m_vertexes; }
    }

    public void AddVertex(double x, double y, double z)
    {
      m_vertexes.Add(new NDAPI_Point(x, y, z));
    }

    public void AddIndex(uint index)
    {
      m_indexes.Add(index);
    }

    protected NDAPI_BoundedSurface m_boundary = null;
    public NDAPI_BoundedSurface Boundary
    {
      set { m_boundary = value; }
      get { return m_boundary; }
    }

    /// <summary>
    /// Returns true at the first vertex whose Z equals UNDEFINED_COORDINATE. An empty surface
    /// returns false.
    /// </summary>
    public override bool HasUndifinedZ
    {
      get
      {
        foreach (NDAPI_Point element in m_vertexes)
          if (UNDEFINED_COORDINATE == element.Z)
            return true;

        return false;
      }
    }

    public override int StreamSize
    {
      get
      {
        bool hasBoundary = (m_boundary != null);
        // Counts the type, the spatial attribute type id, the texture (a one-byte flag plus its
        // data when present) and the boundary flag.
        int size = DataSize.SizeOf(m_type) + DataSize.SizeOf(m_spatialAttributeTypeId) + Texture.CalcStreamSize(Texture) + DataSize.SizeOf(hasBoundary);

        if (hasBoundary)
          size += m_boundary.StreamSize;

        // Each vertex takes three doubles, matching Encode, which writes the coordinates rather
        // than point objects. For example, 4 vertices add the count plus 4 × 3 × 8 = 96 bytes.
        size += DataSize.SizeOf(m_indexes) + DataSize.SizeOf(m_vertexes.Count) + (m_vertexes.Count * sizeof(double) * 3);

        return size;
      }
    }

    public override void Encode(BinaryStream stream)
    {
      base.Encode(stream);

      bool hasBoundary = (m_boundary != null);
      // This flag tells Decode whether a boundary follows.
      stream.Write(hasBoundary);
      if (m_boundary != null)
      {
        m_boundary.Encode(stream);
      }

      stream.Write(m_indexes.Count);
      foreach (uint index in m_indexes)
        stream.Write(index);

      stream.Write(m_vertexes.Count);
      foreach (NDAPI_Point point in m_vertexes)
      {
        stream.Write(point.X);
        stream.Write(point.Y);
        stream.Write(point.Z);
      }
    }

    public override void Decode(BinaryStream stream)
    {
      base.Decode(stream);

      bool hasBoundary;
      stream.Read(out hasBoundary);
      // The boundary is read through Geometry.CreateFromStream and cast. A stream holding another
      // geometry type makes the cast throw InvalidCastException.
      m_boundary = hasBoundary ? (NDAPI_BoundedSurface)Geometry.CreateFromStream(stream) : null;

      int count = 0;
      stream.Read(out count);
      // Cleared before refilling so Decode replaces rather than appends.
      m_indexes.Clear();
      for (int i = 0; i < count; i++)
      {
        uint index;
        stream.Read(out index);
        m_indexes.Add(index);
      }

      stream.Read(out count);
      m_vertexes.Clear();
      for (int i = 0; i < count; i++)
      {
        double x, y, z;
        stream.Read(out x);
        stream.Read(out y);
        stream.Read(out z);
        // Each x, y, z triple becomes a new point.
        m_vertexes.Add(new NDAPI_Point(x, y, z));
      }
    }
  }
}
