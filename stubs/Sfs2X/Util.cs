// Stand-in for the SmartFoxServer 2X client API (Sfs2X.Util): a byte buffer value.
namespace Sfs2X.Util
{
    public class ByteArray
    {
        public ByteArray(byte[] buf) { Bytes = buf; }
        public byte[] Bytes { get; set; }
    }
}
