/*
 * Static helpers that gzip-compress and decompress whole byte arrays in memory with SharpZipLib
 * streams.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;

public class GZip
{
	public static byte[] Compress(byte[] binary)
	{
		MemoryStream ms = new MemoryStream();
		GZipOutputStream gs = new GZipOutputStream(ms);
		gs.Write (binary, 0, binary.Length);
		// Closing writes the gzip trailer, so it must come before ToArray, which still works on
		// the closed MemoryStream.
		gs.Close ();
		return ms.ToArray ();
	}

	public static byte[] Decompress(byte[] compressed)
	{		
		GZipInputStream gs = new GZipInputStream(new MemoryStream(compressed));		
		MemoryStream ms = new MemoryStream();
		int writeSize = 0;
		byte[] writeData = new byte[4096];
		// Reads up to 4096 bytes at a time until Read returns 0 at the end of the data.
		while ((writeSize = gs.Read(writeData, 0, writeData.Length)) != 0)
		{
			ms.Write (writeData, 0, writeSize);
		}
		return ms.ToArray ();
	}
}
