/*
 * Describes a surface texture: an image uri, texture coordinates, an index list, a center, and a
 * 2D transform of rotation, scale and translation with repeat flags for s and t. Encode and Decode
 * stream these in one fixed order, and StreamSize adds up the same parts. The static helpers wrap
 * a possibly null texture behind a leading bool flag, which is how NDAPI_TinSurface counts it in
 * its stream size.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;
#pragma warning disable 1591

namespace Cyvovo.Beldalio.Service.Geometry
{
  public class Texture : IStreaming
  {
    private string m_uri = string.Empty;
    public string Uri
    {
      set { m_uri = value; }
      get { return m_uri; }
    }

    private List<NDAPI_Point> m_coordinates = new List<NDAPI_Point>();
    /// <summary>
    /// Only getters exist for Coordinates and Indexes, so callers change their content through
    /// AddCoordinate or the returned lists rather than by replacing them.
    /// </summary>
    public List<NDAPI_Point> Coordinates
    {
      get { return m_coordinates; }
    }

    /// <summary>
    /// Stores a 2D point, built with x and y only.
    /// </summary>
    public void AddCoordinate(double x, double y)
    {
      m_coordinates.Add(new NDAPI_Point(x, y));
    }

    private List<uint> m_indexes = new List<uint>();
    public List<uint> Indexes
    {
      get { return m_indexes; }
    }

    /// <summary>
    /// A public field, replaced with a new instance by Decode.
    /// </summary>
    public NDAPI_Point Center = new NDAPI_Point(0, 0);

    private double m_rotation = 0;
    public double Rotation
    {
      set { m_rotation = value; }
      get { return m_rotation; }
    }

    /// <summary>
    /// Scales default to 1, rotation and translations to 0, and both repeat flags to true.
    /// </summary>
    private double m_scaleX = 1;
    public double ScaleX
    {
      set { m_scaleX = value; }
      get { return m_scaleX; }
    }

    private double m_scaleY = 1;
    public double ScaleY
    {
      set { m_scaleY = value; }
      get { return m_scaleY; }
    }

    private double m_translateX = 0;
    public double TranslateX
    {
      set { m_translateX = value; }
      get { return m_translateX; }
    }

    private double m_translateY = 0;
    public double TranslateY
    {
      set { m_translateY = value; }
      get { return m_translateY; }
    }

    private bool m_repeatS = true;
    public bool RepeatS
    {
      set { m_repeatS = value; }
      get { return m_repeatS; }
    }

    private bool m_repeatT = true;
    public bool RepeatT
    {
      set { m_repeatT = value; }
      get { return m_repeatT; }
    }

    public int StreamSize
    {
      get
      {
        int size = DataSize.SizeOf(m_uri);
        size += DataSize.SizeOf<NDAPI_Point>(m_coordinates);
        size += DataSize.SizeOf(m_indexes);
        size += Center.StreamSize;
        // Rotation, the two scales and the two translations are five doubles, so this is five
        // times the size of one double; with 8-byte doubles it adds 40.
        size += 5 * DataSize.SizeOf(m_rotation);
        size += 2; // repeat 's' and 't'
        return size;
      }
    }

    public void Encode(BinaryStream stream)
    {
      stream.Write(m_uri);

      int count = m_coordinates.Count;
      stream.Write(count);
      // Coordinates are written through each point's own Encode, while Decode rebuilds them with
      // Geometry.CreateFromStream. The point's encoding must therefore be readable by that
      // factory.
      foreach (NDAPI_Point coordinate in m_coordinates)
        coordinate.Encode(stream);

      count = m_indexes.Count;
      stream.Write(count);
      foreach (uint index in m_indexes)
        stream.Write(index);

      Center.Encode(stream);

      // NOTE: do not re-order.
      stream.Write(m_rotation);
      stream.Write(m_scaleX);
      stream.Write(m_scaleY);
      stream.Write(m_translateX);
      stream.Write(m_translateY);
      // T is written before S, and Decode reads them in the same order.
      stream.Write(m_repeatT);
      stream.Write(m_repeatS);
    }

    public void Decode(BinaryStream stream)
    {
      int count = 0;

      // Reads go straight into the backing fields, in the order Encode writes them.
      stream.Read(out m_uri);
      stream.Read(out count);
      m_coordinates.Clear();
      for (int i = 0; i < count; i++)
        m_coordinates.Add((NDAPI_Point)Geometry.CreateFromStream(stream));

      stream.Read(out count);
      m_indexes.Clear();
      for (int i = 0; i < count; i++)
      {
        uint index = 0;
        stream.Read(out index);
        m_indexes.Add(index);
      }

      // Center is replaced by the factory's result rather than decoded in place, as the
      // coordinates are.
      Center = (NDAPI_Point)Geometry.CreateFromStream(stream);

      // NOTE: do not re-order.
      stream.Read(out m_rotation);
      stream.Read(out m_scaleX);
      stream.Read(out m_scaleY);
      stream.Read(out m_translateX);
      stream.Read(out m_translateY);
      stream.Read(out m_repeatT);
      stream.Read(out m_repeatS);
    }

    /// <summary>
    /// Counts one byte for the presence flag plus the texture's own size, so a null texture costs
    /// 1.
    /// </summary>
    public static int CalcStreamSize(Texture texture)
    {
      int size = 1; // true or false
      if (texture != null)
        size += texture.StreamSize;

      return size;
    }

    /// <summary>
    /// Writes a one-byte flag, followed by the texture data only when that flag is false.
    /// CreateFromStream reads the flag with the same meaning, so the two methods must change
    /// together.
    /// </summary>
    public static void WriteToStream(Texture texture, BinaryStream stream)
    {
      bool hasTexture = (texture == null);
      stream.Write(hasTexture);

      if (!hasTexture)
      {
        texture.Encode(stream);
      }
    }

    /// <summary>
    /// Returns a decoded texture when the flag read is false and null otherwise, matching
    /// WriteToStream.
    /// </summary>
    public static Texture CreateFromStream(BinaryStream stream)
    {
      bool hasTexture = false;
      stream.Read(out hasTexture);

      if (!hasTexture)
      {
        Texture texture = new Texture();
        texture.Decode(stream);
        return texture;
      }

      return null;
    }
  }
}
