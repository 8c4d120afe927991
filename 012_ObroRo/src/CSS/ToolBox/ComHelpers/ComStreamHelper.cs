/*
 * Extension methods for COM IStream: copy the whole stream to a file, read into a managed buffer
 * returning the byte count, and seek from the start.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ComHelpers
{
  using System.IO;
  using System.Runtime.InteropServices.ComTypes;

  using IStream = System.Runtime.InteropServices.ComTypes.IStream;

  public static class ComStreamHelper
  {
    public static void SaveToFile(this IStream stream, string filePath)
    {
      stream.SeekToBeginning();
      using (var loResult = new FileStream(filePath, FileMode.Create))
      {
        int bytesRead;
        var buffer = new byte[1024 * 64]; // 64kB

        // Reading continues only while a chunk fills the whole buffer; a 100 kB stream is read as
        // 65536 then 36864 bytes, and the short second read ends the loop.
        do
        {
          bytesRead = stream.ReadEx(buffer);

          if (bytesRead > 0)
            loResult.Write(buffer, 0, bytesRead);

        } while (bytesRead == buffer.Length);
      }
    }

    public static int ReadEx(this IStream stream, byte[] buffer, int readLength)
    {
      // IStream.Read reports its count through a native pointer, so an int-sized block is
      // allocated for it and freed in finally even when Read throws.
      var fpBytesRead = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
      
      try
      {
        stream.Read(buffer, readLength, fpBytesRead);
        return Marshal.ReadInt32(fpBytesRead);
      }
      finally
      {
        Marshal.FreeCoTaskMem(fpBytesRead);
      }
    }

    public static int ReadEx(this IStream stream, byte[] buffer)
    {
      return stream.ReadEx(buffer, buffer.Length);
    }

    public static void SeekToPositionFromBeginning(this IStream stream, long offset)
    {
      const int originNotUsed = 0; //SeekOrigin.Begin

      // IntPtr.Zero asks Seek not to report the new position.
      stream.Seek(offset, originNotUsed, IntPtr.Zero);
    }

    public static void SeekToBeginning(this IStream stream)
    {
      SeekToPositionFromBeginning(stream, 0);
    }
  }
}
