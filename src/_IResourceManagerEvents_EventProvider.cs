/*
 * Wraps a COM connection point container so managed code can attach to the resource manager's
 * event interface. The constructor only casts and stores the container. Init later looks up the
 * connection point by interface identifier and creates the list of sink helpers.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SPSResourceManager
{
    internal sealed partial class _IResourceManagerEvents_EventProvider : _IResourceManagerEvents_Event, IDisposable
    {
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private UCOMIConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            Guid iid = typeof(_IResourceManagerEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out m_ConnectionPoint);

            m_aEventSinkHelpers = new ArrayList();
        }

        public _IResourceManagerEvents_EventProvider(Object RCWConnectionPointContainer)
        {
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)RCWConnectionPointContainer;
        }

        /// <summary>
        /// Runs the finalization cleanup now, then suppresses the finalizer so that cleanup does
        /// not run a second time.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
