/*
 * Encrypts and decrypts UTF-8 strings and carries the ciphertext as text through Utils' safe
 * Base64 helpers. Encrypt and Decrypt use TripleDES keyed with the full UTF-8 bytes of Key, and
 * Encrypt2 and Decrypt2 use single DES keyed with the first eight of those bytes. Both pairs share
 * CBC mode, PKCS7 padding and a fixed IV, so each decrypt method reverses only its own pair's
 * encrypt method.
 */
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public class Encrypt3D {
		static public System.Text.Encoding encoding = System.Text.Encoding.UTF8;
		public static string Key = "REPLACE_WITH_24BYTE_KEY!";

		public static string Encrypt2(string strString) {
				DESCryptoServiceProvider sdesCrypto = new DESCryptoServiceProvider();
				// DES takes exactly an 8-byte key, so only the first eight UTF-8 bytes of Key are
				// used.
				sdesCrypto.Key = encoding.GetBytes(Key).Take(8).ToArray();
				sdesCrypto.Mode = CipherMode.CBC;
				sdesCrypto.Padding = PaddingMode.PKCS7;
				sdesCrypto.IV = new byte[8];
				ICryptoTransform desEncryptor = sdesCrypto.CreateEncryptor();

				var buffer = encoding.GetBytes(strString);
				return Utils.EncodeSafeBase64(desEncryptor.TransformFinalBlock(buffer, 0, buffer.Length));

		}
	
		public static string Decrypt2(string strString) {
				DESCryptoServiceProvider sdesCrypto = new DESCryptoServiceProvider();
				sdesCrypto.Key = encoding.GetBytes(Key).Take(8).ToArray();
				sdesCrypto.Mode = CipherMode.CBC;
				sdesCrypto.Padding = PaddingMode.PKCS7;
				sdesCrypto.IV = new byte[8];
				ICryptoTransform desEncryptor = sdesCrypto.CreateDecryptor();

				var buffer = Utils.DecodeSafeBase64(strString);

				// TransformFinalBlock throws CryptographicException when the padding does not
				// check out, which happens for a wrong key or damaged input.
				return Encoding.UTF8.GetString(desEncryptor.TransformFinalBlock(buffer, 0, buffer.Length));
			
		}

		public static string Encrypt (string toEncrypt) {
				byte[] keyArray;
				byte[] toEncryptArray = Encoding.UTF8.GetBytes (toEncrypt);
				string key = Key;
				keyArray = Encoding.UTF8.GetBytes (key);

				var tdes = new TripleDESCryptoServiceProvider ();
				// TripleDES accepts only 16- or 24-byte keys, so Key must encode to one of those
				// lengths or this assignment throws.
				tdes.Key = keyArray;
				tdes.Mode = CipherMode.CBC;
				tdes.Padding = PaddingMode.PKCS7;
				tdes.IV = new byte[8];

				ICryptoTransform cTransform = tdes.CreateEncryptor ();
				byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);
				tdes.Clear ();
				return Utils.EncodeSafeBase64 (resultArray);
		}
	
		public static string Decrypt (string cipherString) {
				byte[] keyArray;
				byte[] toEncryptArray = Utils.DecodeSafeBase64 (cipherString);
				string key = Key;
				keyArray = Encoding.UTF8.GetBytes (key);
		
				var tdes = new TripleDESCryptoServiceProvider ();
				tdes.Key = keyArray;
				tdes.Mode = CipherMode.CBC;
				tdes.Padding = PaddingMode.PKCS7;
				tdes.IV = new byte[8];
		
				ICryptoTransform cTransform = tdes.CreateDecryptor ();
				byte[] resultArray = cTransform.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);
				tdes.Clear ();
				return Encoding.UTF8.GetString (resultArray);
		}
}
