/*
 * The resource manager's event source (dispatch) interface, and the managed view of it that
 * ResourceManagerClass and the event provider implement. It declares no events.
 */
using System.Runtime.InteropServices;

namespace SPSResourceManager
{
    [Guid("63BFE19C-6464-4547-8DB8-86FDA351F3FE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    public interface _IResourceManagerEvents
    {
    }

    [ComEventInterface(typeof(_IResourceManagerEvents), typeof(_IResourceManagerEvents_EventProvider))]
    public interface _IResourceManagerEvents_Event
    {
    }
}
