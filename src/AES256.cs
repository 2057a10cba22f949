using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RushBike_Library.Crypto
{
    /// <summary>
    /// AES-256 in CBC mode with PKCS7 padding. The key is the SHA-256 hash of the key string, and a
    /// fresh random IV is written before the cipher text.
    /// </summary>
    public class AES256
    {
        public string key;

        public byte[] AESEncrypt(byte[] data)
        {
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                using (MemoryStream output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    byte[] cipher = aes.EncryptCbc(data, aes.IV, PaddingMode.PKCS7);
                    output.Write(cipher, 0, cipher.Length);
                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// Throws CryptographicException when the bytes are not a cipher text of this key.
        /// </summary>
        public byte[] AESDecrypt(byte[] data)
        {
            using (Aes aes = CreateAes())
            {
                int ivLength = aes.BlockSize / 8;
                if (data.Length < ivLength)
                {
                    throw new CryptographicException("The data is shorter than the IV.");
                }
                byte[] iv = new byte[ivLength];
                System.Array.Copy(data, iv, ivLength);
                byte[] cipher = new byte[data.Length - ivLength];
                System.Array.Copy(data, ivLength, cipher, 0, cipher.Length);
                return aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7);
            }
        }

        private Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
