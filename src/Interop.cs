/*
 * Declares the COM contracts of the native resource manager and URL map, the creatable classes
 * that implement them, and the enums passed to them. A caller creates ResourceManagerClass and
 * calls CreateSession with a resource type, access rights and the identifier of the interface it
 * wants. It gets that interface back as an untyped object to cast. SPSUrlMapClass separately turns
 * URLs into canonical form.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SPSResourceManager
{
    [Guid("3DD6ABA7-CD47-4CD4-B208-71A167C3E402")]
    [TypeLibType(TypeLibTypeFlags.FDual)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IResourceManager
    {
        /// <summary>
        /// Returns the requested interface as IUnknown, so the result must be cast to the interface
        /// named by riid; flags is DefaultFlags when omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object CreateSession([In] [MarshalAs(UnmanagedType.LPWStr)] string applicationName, [In] ResourceType restype, [In] ResourceAccessRights rights, [In] ref System.Guid riid, [In] ResourceFlags flags = ResourceFlags.DefaultFlags);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        System.Guid GetSiteID([In] [MarshalAs(UnmanagedType.LPWStr)] string applicationName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Refresh();
    }

    [ComImport]
    [Guid("B359917E-EAA6-46AC-B702-00E7FCBC1D99")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISPSUrlMap
    {
        /// <summary>
        /// pcchCanonicalUrl is both passed in and read back, so the caller must supply a starting
        /// value and check the updated one after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCanonicalUrl([In] [MarshalAs(UnmanagedType.LPWStr)] string pwszSourceUrl, [In] uint cchSourceUrl, [MarshalAs(UnmanagedType.LPWStr)] [Out] System.Text.StringBuilder pwszCanonicalUrl, [Out] [In] ref uint pcchCanonicalUrl);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Refresh();
    }

    /// <summary>
    /// The values are distinct powers of two, so they could be combined as bits, although the enum
    /// has no Flags attribute.
    /// </summary>
    public enum ResourceAccessRights
    {
        ReadOnly = 1,
        ReadWrite = 2,
        FullControl = 4,
    }

    public enum ResourceFlags
    {
        DefaultFlags = 0,
        FastLoadEnable = 1,
    }

    [ComImport]
    [Guid("3DD6ABA7-CD47-4CD4-B208-71A167C3E402")]
    [CoClass(typeof(ResourceManagerClass))]
    public interface ResourceManager : IResourceManager, _IResourceManagerEvents_Event
    {
    }

    /// <summary>
    /// Creatable COM class. ComSourceInterfaces names _IResourceManagerEvents as its event source,
    /// which lets managed handlers attach through _IResourceManagerEvents_Event.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("9B09DD2B-97F9-4CF3-89ED-398C9DAD6274")]
    [ComImport]
    [ComSourceInterfaces("SPSResourceManager._IResourceManagerEvents\x0\x0")]
    public class ResourceManagerClass : IResourceManager, ResourceManager, _IResourceManagerEvents_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object CreateSession([In] [MarshalAs(UnmanagedType.LPWStr)] string applicationName, [In] ResourceType restype, [In] ResourceAccessRights rights, [In] ref System.Guid riid, [In] ResourceFlags flags = ResourceFlags.DefaultFlags);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern System.Guid GetSiteID([In] [MarshalAs(UnmanagedType.LPWStr)] string applicationName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Refresh();
    }

    public enum ResourceType
    {
        SiteDatabase = 1,
        SearchDatabase = 2,
        UserProfileDatabase = 3,
        /// <summary>
        /// PeopleDatabase shares the value 3 with UserProfileDatabase, so both select the same
        /// resource and compare equal.
        /// </summary>
        PeopleDatabase = 3,
        SubscriptionsDatabase = 4,
        SingleSignonDatabase = 5,
    }

    [ComImport]
    [Guid("B359917E-EAA6-46AC-B702-00E7FCBC1D99")]
    [CoClass(typeof(SPSUrlMapClass))]
    public interface SPSUrlMap : ISPSUrlMap
    {
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F6342EE4-4B56-407A-A449-E3B7266E36C8")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class SPSUrlMapClass : ISPSUrlMap, SPSUrlMap
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetCanonicalUrl([In] [MarshalAs(UnmanagedType.LPWStr)] string pwszSourceUrl, [In] uint cchSourceUrl, [MarshalAs(UnmanagedType.LPWStr)] [Out] System.Text.StringBuilder pwszCanonicalUrl, [Out] [In] ref uint pcchCanonicalUrl);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Refresh();
    }
}
