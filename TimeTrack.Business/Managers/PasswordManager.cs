/*
 * Hashes and checks passwords with PBKDF2 (Rfc2898DeriveBytes, 10,000 iterations). HashPassword
 * stores a random 16-byte salt followed by a 20-byte derived hash as 36 bytes of Base64.
 * CheckPassword reads the salt back from that same layout, derives the hash again and compares the
 * two.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TimeTrack.Business.Managers
{
    public class PasswordManager : IPasswordManager
    {
        public bool CheckPassword(string password, string hashedPassword)
        {
            // Malformed Base64 throws FormatException. If it decodes to fewer than 36 bytes, the
            // copy or the indexing below throws.
            byte[] hashedBytes = Convert.FromBase64String(hashedPassword);

            byte[] salt = new byte[16];
            Array.Copy(hashedBytes, 0, salt, 0, 16);

            var rfcHash = new Rfc2898DeriveBytes(password, salt, 10000);

            byte[] calcHash = rfcHash.GetBytes(20);

            bool isValid = true;
            // The loop compares every byte without stopping early, so it always runs all 20 steps.
            for (int i = 0; i < 20; i++)
            {
                if (hashedBytes[i + 16] != calcHash[i])
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        public string HashPassword(string password)
        {
            byte[] salt;
            new RNGCryptoServiceProvider().GetBytes(salt = new byte[16]);

            var pass = new Rfc2898DeriveBytes(password, salt, 10000);
            byte[] hash = pass.GetBytes(20);

            byte[] toHash = new byte[36];

            Array.Copy(salt, 0, toHash, 0, 16);
            Array.Copy(hash, 0, toHash, 16, 20);
            
            return Convert.ToBase64String(toHash);
        }
    }

    public interface IPasswordManager
    {
        string HashPassword(string password);
        bool CheckPassword(string password, string hashedPassword);
    }
}
