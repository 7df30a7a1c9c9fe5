/*
 * The cleanup that Dispose runs: every sink helper is unadvised from the connection point, which
 * is then released.
 */
using System.Runtime.InteropServices;

namespace SPSResourceManager
{
    internal sealed partial class _IResourceManagerEvents_EventProvider
    {
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IResourceManagerEvents_SinkHelper sink in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
        }
    }
}
