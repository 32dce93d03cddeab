using Org.BouncyCastle.Crypto.Tls;
using System.Security.Cryptography.X509Certificates;
using System.IO.Compression;

namespace jallaza.project.jyq.Bussiness
{
    /// <summary>
    /// Holds one BouncyCastle SecureRandom, created once when the type is first used and shared by
    /// all instances. The constructor does nothing.
    /// </summary>
    public class TlsClientTest
    {
        public TlsClientTest()
        {

        }

        private static readonly Org.BouncyCastle.Security.SecureRandom secureRandom = new
    Org.BouncyCastle.Security.SecureRandom();

    }
}
