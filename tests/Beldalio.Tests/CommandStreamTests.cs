using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Streaming;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// Every command of 002 and its result read back exactly what they write.
    /// </summary>
    public class CommandStreamTests
    {
        public static IEnumerable<object[]> CommandTypes =>
            typeof(ICommand).Assembly.GetTypes()
                .Where(t => typeof(ICommand).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => new object[] { t.Name });

        [Theory]
        [MemberData(nameof(CommandTypes))]
        public void CommandAndResultReadWhatTheyWrite(string name)
        {
            Type type = typeof(ICommand).Assembly.GetTypes().Single(t => t.Name == name);
            ICommand command = (ICommand)Activator.CreateInstance(type);
            // A caller sets what the command writes with no null check.
            foreach (var property in type.GetProperties().Where(p => p.CanWrite && p.GetValue(command) == null && p.PropertyType.GetConstructor(Type.EmptyTypes) != null))
                property.SetValue(command, Activator.CreateInstance(property.PropertyType));
            AssertRoundTrip(command, () => (ICommand)Activator.CreateInstance(type));
            AssertRoundTrip(command.Result, () => (ICommandResult)Activator.CreateInstance(command.Result.GetType()));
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
            Assert.Equal(written.Length, stream.CurrentPosition);
            Assert.Equal(written, Encode(read));
        }

        private static byte[] Encode(IStreaming value)
        {
            BinaryStream stream = new BinaryStream();
            value.Encode(stream);
            return stream.Data.Take(stream.TotalSize).ToArray();
        }
    }
}
