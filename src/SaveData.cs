/*
 * The save snapshot: when it was made and the figures the save comparison shows. UnzipString
 * turns a stored save string (gzip, then base64) back into its JSON text.
 */
using System;
using System.IO;
using System.IO.Compression;

public class SaveData
{
    public DateTime SaveTime;
    public BigNumber Souls;
    public BigNumber ManaAllTime;
    public int TimeTotal;

    public static string UnzipString(string zipped)
    {
        using (var input = new MemoryStream(Convert.FromBase64String(zipped)))
        using (var gzip = new GZipStream(input, CompressionMode.Decompress))
        using (var reader = new StreamReader(gzip))
        {
            return reader.ReadToEnd();
        }
    }
}
