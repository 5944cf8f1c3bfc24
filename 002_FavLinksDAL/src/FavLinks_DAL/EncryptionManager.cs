using System;
using System.Text;
using System.Security.Cryptography;

namespace FavLinks_DAL
{
    public class EncryptionManager
    {
        public EncryptionManager()
        {
        }

        /// <summary>
        /// Reverses EncryptString, so the key derivation, mode and padding here must match it
        /// exactly. Returns an empty string when the message is null or not Base64, or when the
        /// padding check fails, which a wrong passphrase usually causes.
        /// </summary>
        public static string DecryptString(string Message, string Passphrase)
        {
            string rtnVal = "";

            byte[] Results = null;
            UTF8Encoding UTF8 = new UTF8Encoding();
            
            
            try{
	            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
	            // The MD5 digest is 16 bytes, a key length TripleDES accepts, so any passphrase
	            // string yields a key of usable length.
	            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));
	
	            // Step 2. Create a new TripleDESCryptoServiceProvider object
	            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
	
	            // Step 3. Setup the decoder
	            TDESAlgorithm.Key = TDESKey;
	            TDESAlgorithm.Mode = CipherMode.ECB;
	            TDESAlgorithm.Padding = PaddingMode.PKCS7;
	
	
	            // Step 4. Convert the input string to a byte[]
	            try
	            {
	                byte[] DataToDecrypt = Convert.FromBase64String(Message);
	
	                // Step 5. Attempt to decrypt the string
	                ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
	                Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
	            }
	            finally
	            {
	                // Clear the TripleDes and Hashprovider services of any sensitive information
	                TDESAlgorithm.Clear();
	                HashProvider.Clear();
	            }
	            
	            // Reached only when TransformFinalBlock succeeded, so Results is set here.
	            rtnVal = UTF8.GetString(Results);
            }
            catch (Exception)
            {
            	try{
            		Message.ToString();
            	}
            	catch(Exception ex1)
            	{
            		ex1.Message.ToString();
            	}
            }

            return rtnVal;
        }

        /// <summary>
        /// Returns the padded ciphertext as Base64. PKCS7 pads to whole 8-byte blocks, so a 10-byte
        /// UTF-8 message becomes 16 bytes and 24 Base64 characters.
        /// </summary>
        public static string EncryptString(string Message, string Passphrase)
        {
            byte[] Results = null;

            try
            {
	            UTF8Encoding UTF8 = new UTF8Encoding();
	
	            // Step 1. We hash the passphrase using MD5
	            // We use the MD5 hash generator as the result is a 128 bit byte array
	            // which is a valid length for the TripleDES encoder we use below
	            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
	            // Must derive the key the same way as DecryptString, or previously stored values
	            // can no longer be read back.
	            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));
	
	            // Step 2. Create a new TripleDESCryptoServiceProvider object
	            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
	
	            // Step 3. Setup the encoder
	            TDESAlgorithm.Key = TDESKey;
	            TDESAlgorithm.Mode = CipherMode.ECB;
	            TDESAlgorithm.Padding = PaddingMode.PKCS7;
	
	            // Step 4. Convert the input string to a byte[]
	            byte[] DataToEncrypt = UTF8.GetBytes(Message);
	
	            // Step 5. Attempt to encrypt the string
	            try
	            {
	                ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
	                Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
	            }
	            finally
	            {
	                // Clear the TripleDes and Hashprovider services of any sensitive information
	                TDESAlgorithm.Clear();
	                HashProvider.Clear();
	            }
            }catch(Exception)
            {

            }

            // Step 6. Return the encrypted string as a base64 encoded string
            return Convert.ToBase64String(Results);
        }
    }
}
