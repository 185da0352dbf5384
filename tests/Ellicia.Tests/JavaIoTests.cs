using java.io;
using Xunit;

namespace Ellicia.Tests
{
    // The game protocol reads every field through java.io.DataInputStream: big-endian ints and shorts, UTF with a 16-bit length.
    public class JavaIoTests
    {
        [Fact]
        public void DataInputStreamReadsBigEndianAndUtf()
        {
            byte[] bytes = { 0x12, 0x34, 0x56, 0x78, 0xFF, 0xFE, 0x00, 0x03, (byte)'a', (byte)'b', (byte)'c', 0x85 };
            var input = new DataInputStream(new ByteArrayInputStream(bytes));
            Assert.Equal(0x12345678, input.readInt());
            Assert.Equal(-2, input.readShort());
            Assert.Equal("abc", input.readUTF());
            Assert.Equal(-123, input.readByte());
        }
    }
}
