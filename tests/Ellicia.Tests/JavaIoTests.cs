/*
 * Checks the java.io port against the protocol's byte layout. A hand-built buffer is decoded by
 * DataInputStream. A record from ByteDataOutputStream must match an exact byte list and then read
 * back field by field.
 */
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
            // Traced: 12 34 56 78 is the int, FF FE as a signed short is -2, 00 03 is the UTF
            // length before "abc", and 0x85 as a signed byte is 133 - 256 = -123.
            byte[] bytes = { 0x12, 0x34, 0x56, 0x78, 0xFF, 0xFE, 0x00, 0x03, (byte)'a', (byte)'b', (byte)'c', 0x85 };
            var input = new DataInputStream(new ByteArrayInputStream(bytes));
            Assert.Equal(0x12345678, input.readInt());
            Assert.Equal(-2, input.readShort());
            Assert.Equal("abc", input.readUTF());
            Assert.Equal(-123, input.readByte());
        }

        // Requests are written through ByteDataOutputStream; the server reads them as Java's DataInputStream does.
        [Fact]
        public void DataOutputStreamRecordReadsBack()
        {
            var output = new com.garnorex.ellicia.media.ByteDataOutputStream();
            output.writeByte(-123);
            output.writeShort(-2);
            output.writeInt(0x12345678);
            output.writeFloat(1.5f);
            output.writeUTF("a\u3042");
            sbyte[] record = output.toByteArray();

            // 1.5f is 3F C0 00 00 in IEEE 754, and the UTF length is 4 because U+3042 takes three
            // bytes, E3 81 82.
            byte[] expected = { 0x85, 0xFF, 0xFE, 0x12, 0x34, 0x56, 0x78, 0x3F, 0xC0, 0x00, 0x00, 0x00, 0x04, 0x61, 0xE3, 0x81, 0x82 };
            Assert.Equal(expected, System.Array.ConvertAll(record, b => (byte)b));
            var input = new DataInputStream(new ByteArrayInputStream(record));
            Assert.Equal(-123, input.readByte());
            Assert.Equal(-2, input.readShort());
            Assert.Equal(0x12345678, input.readInt());
            Assert.Equal(1.5f, input.readFloat());
            Assert.Equal("a\u3042", input.readUTF());
        }
    }
}
