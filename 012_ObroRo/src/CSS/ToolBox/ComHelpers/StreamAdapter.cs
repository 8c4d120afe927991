/*
 * Adapts a managed Stream to the COM IStream interface so native code can read, write, seek and
 * resize it. Only Read, Write, Seek, SetSize and Clone do work; every other member throws
 * NotSupportedException. Nothing here disposes the wrapped stream, so that stays with its owner.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ObroRo.CSS.ToolBox.ComHelpers
{
    public class StreamAdapter : IStream
    {
        #region Constructors

        public StreamAdapter(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            _stream = stream;
        }

        #endregion

        #region IStream members

        public void Clone(out IStream ppstm)
        {
            // The clone wraps the same underlying stream and so shares its position: seeking
            // through either adapter moves both.
            ppstm = new StreamAdapter(_stream);
        }

        public void Commit(int grfCommitFlags)
        {
            throw new NotSupportedException();
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            throw new NotSupportedException();
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int ret = _stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                // The byte count is written only when the caller passed an output pointer, because
                // COM callers may pass null when they do not need it.
                Marshal.WriteInt32(pcbRead, ret);
            }
        }

        public void Revert()
        {
            throw new NotSupportedException();
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // The cast relies on COM's seek origins 0, 1 and 2 matching SeekOrigin Begin, Current
            // and End.
            long newPosition = _stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, newPosition);
            }
        }

        public void SetSize(long libNewSize)
        {
            _stream.SetLength(libNewSize);
        }

        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            throw new NotSupportedException();
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            _stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                // Reports cb as the number written, because Stream.Write either writes all the
                // bytes or throws.
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        #endregion

        #region Fields

        private readonly Stream _stream;

        #endregion
    }
}
