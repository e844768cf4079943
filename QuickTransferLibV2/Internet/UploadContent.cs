/*
 * HttpContent over an in-memory byte array. It writes the array in 16384-byte chunks, calls the
 * progress callback with (bytes written so far, total) after each chunk, and reports the full
 * length up front.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace QuickTransferLibV2.Internet
{
    /// <summary>
    /// The bytes of an upload, written in chunks so the progress can be reported.
    /// </summary>
    internal class UploadContent : HttpContent
    {
        #region Fields
        private readonly byte[] m_Data;
        private readonly Action<long, long> m_Progress;
        #endregion

        #region Constructor
        public UploadContent(byte[] data, Action<long, long> progress)
        {
            m_Data = data;
            m_Progress = progress;
        }
        #endregion

        #region HttpContent
        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            // A 40000-byte body is written as 16384, 16384 and 7232 bytes, reporting 16384, 32768
            // and 40000 of 40000. An empty array writes nothing and never calls m_Progress, but
            // any non-empty array needs a non-null callback.
            for (int offset = 0; offset < m_Data.Length; offset += 16384)
            {
                int count = Math.Min(16384, m_Data.Length - offset);
                await stream.WriteAsync(m_Data, offset, count);
                m_Progress(offset + count, m_Data.Length);
            }
        }

        /// <summary>
        /// Returning the known length lets HttpClient send a Content-Length header.
        /// </summary>
        protected override bool TryComputeLength(out long length)
        {
            length = m_Data.Length;
            return true;
        }
        #endregion
    }
}
