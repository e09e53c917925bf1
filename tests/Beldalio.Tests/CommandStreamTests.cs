/*
 * Checks that commands, their results and geometry survive binary encoding. AssertRoundTrip
 * encodes a value into a BinaryStream, decodes it into a new or reused instance, and requires the
 * decoder to stop exactly at the end of the written bytes and the copy to re-encode to the same
 * bytes. CommandTypes and NewCommand use reflection to feed every constructible ICommand through
 * that check. Other tests compare StreamSize with the real encoded length, and check that two
 * socket sends are read back as one message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Streaming;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// Every command of 002 and its result read back exactly what they write.
    /// </summary>
    public class CommandStreamTests
    {
        /// <summary>
        /// Each row holds only a type name, which NewCommand turns back into a type. Abstract types
        /// and types with no public parameterless constructor are skipped, because
        /// Activator.CreateInstance needs that constructor.
        /// </summary>
        public static IEnumerable<object[]> CommandTypes =>
            typeof(ICommand).Assembly.GetTypes()
                .Where(t => typeof(ICommand).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => new object[] { t.Name });

        [Theory]
        [MemberData(nameof(CommandTypes))]
        public void CommandAndResultReadWhatTheyWrite(string name)
        {
            ICommand command = NewCommand(name);
            // The factory gives a blank instance of the same runtime type, so every field has to
            // come from the bytes alone.
            AssertRoundTrip(command, () => (ICommand)Activator.CreateInstance(command.GetType()));
            // The result is checked with its own runtime type. If Result is null this line throws,
            // and that case fails.
            AssertRoundTrip(command.Result, () => (ICommandResult)Activator.CreateInstance(command.Result.GetType()));
        }

        [Fact]
        public void EveryGeometryKindIsReadBack()
        {
            // Each solid kind sits in the same field, so decoding into a plain FeatureCommand has
            // to rebuild the same concrete type, or the re-encoded bytes differ.
            AssertRoundTrip(new FeatureCommand { SpatialAttribute = new NDAPI_ParametricExtrusionSolid() }, () => new FeatureCommand());
            AssertRoundTrip(new FeatureCommand { SpatialAttribute = new NDAPI_ParametricSweepSolid() }, () => new FeatureCommand());
            NDAPI_CompositeGeometryWithAttributes geometries = new NDAPI_CompositeGeometryWithAttributes();
            // Each curve kind is wrapped with an empty attribute list, so only the geometry itself
            // is under test.
            geometries.Geometries.Add(new NDAPI_GeometryWithAttributesT<NDAPI_Arc3P>(new NDAPI_Arc3P(), new List<KeyValuePair<string, string>>()));
            geometries.Geometries.Add(new NDAPI_GeometryWithAttributesT<NDAPI_CompositeCurve>(new NDAPI_CompositeCurve(), new List<KeyValuePair<string, string>>()));
            geometries.Geometries.Add(new NDAPI_GeometryWithAttributesT<NDAPI_AlignmentDesignCurve>(new NDAPI_AlignmentDesignCurve(), new List<KeyValuePair<string, string>>()));
            AssertRoundTrip(new CreateFeaturesWithMultipleGeometriesCommand { Geometries = geometries }, () => new CreateFeaturesWithMultipleGeometriesCommand());
        }

        [Fact]
        public void ResultDecodedAgainHoldsOnlyWhatWasReadLast()
        {
            TinSurfacePatchFeatureCommandResult written = new TinSurfacePatchFeatureCommandResult();
            written.Attributes.Add(new KeyValuePair<string, string>("NAME", "Patch"));
            written.Boundary.Add(new Point(0, 0, 0));
            written.Vertexes.Add(new Point(1, 1, 1));
            written.Index.Add(0);
            TinSurfacePatchFeatureCommandResult reused = new TinSurfacePatchFeatureCommandResult();
            // The same instance is decoded twice. With one entry in each list, a decoder that
            // appends would hold two entries after the second pass, and the bytes would no longer
            // match.
            AssertRoundTrip(written, () => reused);
            AssertRoundTrip(written, () => reused);
        }

        [Fact]
        public void GeometrySizeIsWhatItWrites()
        {
            // One default element in each list, so the curves write segments and not empty lists.
            List<HorizontalAlignmentElement> horizontal = new List<HorizontalAlignmentElement> { new HorizontalAlignmentElement() };
            List<VerticalAlignmentPIElement> vertical = new List<VerticalAlignmentPIElement> { new VerticalAlignmentPIElement() };
            Geometry[] geometries =
            {
                new NDAPI_AlignmentDesignCurve { HorizontalSegments = horizontal, VerticalSegments = vertical },
                new NDAPI_DesignCurve { HorizontalSegments = horizontal, VerticalSegments = vertical },
                new NDAPI_ExtrusionSolid { Boundary = new NDAPI_BoundedSolid() },
                new NDAPI_ParametricExtrusionSolid(),
                new NDAPI_TinSurface { Texture = new Texture() },
            };
            // StreamSize has to equal the number of bytes Encode actually produces, nested
            // boundary and texture included.
            Assert.All(geometries, g => Assert.Equal(Encode(g).Length, g.StreamSize));
        }

        [Fact]
        public void MessageSentInPiecesIsReadWhole()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
            // connecting.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (Socket sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                sender.Connect((IPEndPoint)listener.LocalEndpoint);
                using (Socket receiver = listener.AcceptSocket())
                {
                    // The two sends differ only in the last flag: false on the first and true on
                    // the second. ReadCompleteStream still has to deliver both pieces.
                    Assert.True(StreamHelper.SendStream(sender, new BinaryStream().Write(1), false));
                    Assert.True(StreamHelper.SendStream(sender, new BinaryStream().Write(2), true));
                    BinaryStream read = new BinaryStream();
                    Assert.True(StreamHelper.ReadCompleteStream(receiver, read));
                    int first, second;
                    read.Read(out first).Read(out second);
                    // Eight bytes is the expected size of the two ints, so the read stream holds
                    // the payload and nothing more.
                    Assert.Equal((8, 1, 2), (read.TotalSize, first, second));
                }
            }
            listener.Stop();
        }

        /// <summary>
        /// A command as a caller builds it: what it writes with no null check is set.
        /// </summary>
        private static ICommand NewCommand(string name)
        {
            Type type = typeof(ICommand).Assembly.GetTypes().Single(t => t.Name == name);
            ICommand command = (ICommand)Activator.CreateInstance(type);
            // Only writable properties that are still null get a new instance, and only if their
            // type has a public parameterless constructor. Value types are never null, so they are
            // skipped. Strings and interfaces have no such constructor, so they stay null.
            foreach (var property in type.GetProperties().Where(p => p.CanWrite && p.GetValue(command) == null && p.PropertyType.GetConstructor(Type.EmptyTypes) != null))
                property.SetValue(command, Activator.CreateInstance(property.PropertyType));
            return command;
        }

        private static void AssertRoundTrip(IStreaming value, Func<IStreaming> create)
        {
            byte[] written = Encode(value);
            BinaryStream stream = new BinaryStream();
            stream.Write(written, 0, written.Length);
            // A reader that takes more than was written runs into these bytes.
            stream.Write(new byte[] { 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB, 0xAB }, 0, 8);
            stream.Seek(0, SeekOrigin.Begin);
            IStreaming read = create();
            read.Decode(stream);
            // Decoding has to stop exactly at the end of the written bytes. Reading too few or too
            // many bytes moves this position off that end.
            Assert.Equal(written.Length, stream.CurrentPosition);
            Assert.Equal(written, Encode(read));
        }

        private static byte[] Encode(IStreaming value)
        {
            BinaryStream stream = new BinaryStream();
            value.Encode(stream);
            // Only the first TotalSize bytes of Data count as written.
            return stream.Data.Take(stream.TotalSize).ToArray();
        }
    }
}
