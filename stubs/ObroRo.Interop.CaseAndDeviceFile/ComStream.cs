// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the streams its objects hand out (waveform data, TrueCPR status flags, audio). Each Stream() call gives a new
// stream with its own seek pointer over the object's data, as COM streams do; what is written stays in the
// object and is saved with it. Both the type library's IStream and the system's COM IStream are served.
using System;
using System.Runtime.InteropServices;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    /// <summary>
    /// The bytes behind a stream (grows on write).
    /// </summary>
    internal sealed class StreamData
    {
        private byte[] _bytes = new byte[0];

        public long Length { get; private set; }

        public byte[] ToArray()
        {
            var copy = new byte[Length];
            Array.Copy(_bytes, copy, Length);
            return copy;
        }

        public void Assign(byte[] bytes)
        {
            _bytes = (byte[])bytes.Clone();
            Length = bytes.Length;
        }

        public void SetLength(long length)
        {
            EnsureCapacity(length);
            if (length < Length)
            {
                Array.Clear(_bytes, (int)length, (int)(Length - length));
            }
            Length = length;
        }

        /// <summary>Copies up to count bytes from position into buffer; returns the count copied.</summary>
        public int Read(long position, byte[] buffer, int offset, int count)
        {
            int available = (int)Math.Max(0, Math.Min(count, Length - position));
            if (available > 0)
            {
                Array.Copy(_bytes, position, buffer, offset, available);
            }
            return available;
        }

        public void Write(long position, byte[] buffer, int offset, int count)
        {
            EnsureCapacity(position + count);
            Array.Copy(buffer, offset, _bytes, position, count);
            Length = Math.Max(Length, position + count);
        }

        private void EnsureCapacity(long length)
        {
            if (length > _bytes.Length)
            {
                var grown = new byte[Math.Max(length, _bytes.Length * 2L)];
                Array.Copy(_bytes, grown, Length);
                _bytes = grown;
            }
        }
    }

    internal sealed class ComStream : IStream, System.Runtime.InteropServices.ComTypes.IStream
    {
        private const int StreamSeekSet = 0;
        private const int StreamSeekCur = 1;
        private const int StreamSeekEnd = 2;

        private readonly StreamData _data;
        private long _position;

        public ComStream(StreamData data)
        {
            _data = data;
        }

        #region IStream (type library)

        public unsafe void RemoteRead(ref byte pv, uint cb, ref uint pcbRead)
        {
            var buffer = new byte[cb];
            int read = _data.Read(_position, buffer, 0, (int)cb);
            fixed (byte* target = &pv)
            {
                Marshal.Copy(buffer, 0, (IntPtr)target, read);
            }
            _position += read;
            pcbRead = (uint)read;
        }

        public unsafe void RemoteWrite(ref byte pv, uint cb, ref uint pcbWritten)
        {
            var buffer = new byte[cb];
            fixed (byte* source = &pv)
            {
                Marshal.Copy((IntPtr)source, buffer, 0, (int)cb);
            }
            _data.Write(_position, buffer, 0, (int)cb);
            _position += cb;
            pcbWritten = cb;
        }

        public void RemoteSeek(_LARGE_INTEGER dlibMove, uint dwOrigin, ref _ULARGE_INTEGER plibNewPosition)
        {
            plibNewPosition.QuadPart = (ulong)Seek(dlibMove.QuadPart, (int)dwOrigin);
        }

        /// <summary>Writes go straight into the object's data, so there is nothing left to commit.</summary>
        public void Commit(uint grfCommitFlags)
        {
        }

        #endregion

        #region IStream (system COM)

        void System.Runtime.InteropServices.ComTypes.IStream.Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int read = _data.Read(_position, pv, 0, cb);
            _position += read;
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbRead, read);
            }
        }

        void System.Runtime.InteropServices.ComTypes.IStream.Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            _data.Write(_position, pv, 0, cb);
            _position += cb;
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        void System.Runtime.InteropServices.ComTypes.IStream.Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long position = Seek(dlibMove, dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        void System.Runtime.InteropServices.ComTypes.IStream.SetSize(long libNewSize)
        {
            _data.SetLength(libNewSize);
        }

        /// <summary>
        /// This stub copies at most to the end of its data, in one buffer, and passes no counter to
        /// pstm.Write, so pcbRead and pcbWritten both get the count read rather than what pstm
        /// took, whereas IStream's CopyTo reports in pcbWritten the bytes the destination wrote;
        /// for example, with 10 bytes left and cb 64, 10 are read and both counters get 10.
        /// </summary>
        void System.Runtime.InteropServices.ComTypes.IStream.CopyTo(System.Runtime.InteropServices.ComTypes.IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            var buffer = new byte[Math.Max(0, Math.Min(cb, _data.Length - _position))];
            int read = _data.Read(_position, buffer, 0, buffer.Length);
            _position += read;
            pstm.Write(buffer, read, IntPtr.Zero);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbRead, read);
            }
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, read);
            }
        }

        void System.Runtime.InteropServices.ComTypes.IStream.Commit(int grfCommitFlags)
        {
        }

        void System.Runtime.InteropServices.ComTypes.IStream.Revert()
        {
            throw new NotSupportedException();
        }

        void System.Runtime.InteropServices.ComTypes.IStream.LockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        void System.Runtime.InteropServices.ComTypes.IStream.UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This stub fills only type and cbSize and ignores grfStatFlag, so pwcsName stays null and
        /// the times, grfMode and clsid stay at their defaults, whereas IStream's Stat reads
        /// grfStatFlag to decide whether to return the name.
        /// </summary>
        void System.Runtime.InteropServices.ComTypes.IStream.Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            // STGTY_STREAM
            pstatstg = new STATSTG { type = 2, cbSize = _data.Length };
        }

        void System.Runtime.InteropServices.ComTypes.IStream.Clone(out System.Runtime.InteropServices.ComTypes.IStream ppstm)
        {
            ppstm = new ComStream(_data) { _position = _position };
        }

        #endregion

        private long Seek(long move, int origin)
        {
            if (origin != StreamSeekSet && origin != StreamSeekCur && origin != StreamSeekEnd)
            {
                throw new ArgumentOutOfRangeException("origin");
            }
            long basePosition = origin == StreamSeekCur ? _position : origin == StreamSeekEnd ? _data.Length : 0;
            if (basePosition + move < 0)
            {
                throw new ArgumentOutOfRangeException("move");
            }
            _position = basePosition + move;
            return _position;
        }
    }
}
