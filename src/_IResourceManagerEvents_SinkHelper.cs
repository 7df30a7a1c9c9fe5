/*
 * Event sink object for the resource manager's connection point; it carries a cookie that the
 * constructor sets to zero.
 */
using System.Runtime.InteropServices;

namespace SPSResourceManager
{
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _IResourceManagerEvents_SinkHelper : _IResourceManagerEvents
    {
        public int m_dwCookie;

        internal _IResourceManagerEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }
}
