/*
 * Encrypts text to Base64 and back with AES in CBC mode with PKCS7 padding, keyed by the UTF-8
 * bytes of a static string and a fixed 16-byte IV. Both methods build identical settings, so a
 * string only round-trips through this pair.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class AES256Cipher
{
	static string XMLSecurityKey = "REPLACE_WITH_32_BYTE_SECRET_KEY!";

   	public static string AES_encrypt(string Input)
	{
		var AES = new RijndaelManaged ();
		AES.KeySize = 256;
		AES.BlockSize = 128;
		AES.Mode = CipherMode.CBC;
		AES.Padding = PaddingMode.PKCS7;
		// The key is the string's UTF-8 bytes, so a 32-byte string gives the 256-bit key set
		// above.
		AES.Key = UTF8Encoding.UTF8.GetBytes(XMLSecurityKey);
		AES.IV = new byte[16];
		
		var Encrypt = AES.CreateEncryptor (AES.Key, AES.IV);
		byte[]Buffer = null;
		using (MemoryStream MS = new MemoryStream ()) {
			// Disposing the CryptoStream writes the final padded block, so ToArray must follow
			// this block; a 5-byte input becomes one 16-byte block, 24 Base64 characters.
			using (CryptoStream CS = new CryptoStream(MS, Encrypt, CryptoStreamMode.Write)) {
				var InputBuffer = Encoding.UTF8.GetBytes (Input);
				CS.Write (InputBuffer, 0, InputBuffer.Length);
			}
			
			Buffer = MS.ToArray ();
		}
		
		var strresult = Convert.ToBase64String (Buffer);
		
		return strresult;
	}

	public static string AES_decrypt(string Input)
	{

		var AES = new RijndaelManaged ();
		AES.KeySize = 256;
		AES.BlockSize = 128;
		AES.Mode = CipherMode.CBC;
		AES.Padding = PaddingMode.PKCS7;
		AES.Key = UTF8Encoding.UTF8.GetBytes(XMLSecurityKey);
		AES.IV = new byte[16];
		
		var Decrypt = AES.CreateDecryptor ();
		byte[]Buffer = null;
		using (MemoryStream MS = new MemoryStream ()) {
			using (CryptoStream CS = new CryptoStream(MS, Decrypt, CryptoStreamMode.Write)) {
				// Input must be Base64 from AES_encrypt; other text fails here or at the padding
				// check when the stream closes.
				var InputBuffer = Convert.FromBase64String (Input);
				CS.Write (InputBuffer, 0, InputBuffer.Length);
			}
			
			Buffer = MS.ToArray();
		}
		
		var strresult = Encoding.UTF8.GetString (Buffer);
		return strresult;
	}
	
	
}
