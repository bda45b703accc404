/*
 * Turns text payloads that hold Base64-encoded BZip2 data back into bytes or ASCII text, logging
 * and returning null or an empty string on any failure.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;

public class CompressionManager
{
    public static byte[] Decrypt(byte[] buffer)
    {
        try
        {
            string encoded = System.Text.ASCIIEncoding.ASCII.GetString(buffer);
            buffer = System.Convert.FromBase64String(encoded);

            // The data is decompressed once only to count the output bytes, then read again from
            // the start into an array of exactly that size.
            int decodedLength = 0;
            using (MemoryStream instream = new MemoryStream(buffer))
            {
                using (BZip2InputStream bzipinputstream = new BZip2InputStream(instream))
                {
                    while (bzipinputstream.ReadByte() != -1)
                    {
                        decodedLength++;
                    }
                }
            }

            using (MemoryStream instream = new MemoryStream(buffer))
            {
                using (BZip2InputStream bzipinputstream = new BZip2InputStream(instream))
                {
                    buffer = new byte[decodedLength];
                    bzipinputstream.Read(buffer, 0, buffer.Length);
                }
            }

            return buffer;
        }
        catch (System.Exception ex)
        {
            Debug.LogError(string.Format("Decrypt exception={0}", ex));
            return null;
        }   
    }

	/// <summary>
	/// The input is Base64-decoded here, and the byte overload reads the result as ASCII Base64
	/// again, so payloads carry two layers. A null from that overload makes GetString throw, and
	/// this catch returns string.Empty.
	/// </summary>
	public static string Decrypt( string encoded )
	{
		try
        {
			byte[] buffer = System.Convert.FromBase64String(encoded);
			buffer = CompressionManager.Decrypt (buffer);
			return System.Text.ASCIIEncoding.ASCII.GetString(buffer);
		}
        catch (System.Exception ex)
        {
			Debug.LogError(string.Format("Decrypt exception={0}", ex));
			return string.Empty;
		}
	}
}
