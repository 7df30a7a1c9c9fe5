/*
 * Example: opens a session on each resource type of an application, prints the application's
 * site ID and the canonical form of a URL. Usage: Example.exe APPLICATION URL
 */
using System;
using System.Text;
using SPSResourceManager;

namespace Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            try
            {
                ResourceManager manager = new ResourceManager();
                Guid iunknown = new Guid("00000000-0000-0000-C000-000000000046");
                foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
                    manager.CreateSession(args[0], type, ResourceAccessRights.ReadOnly, ref iunknown);
                Console.WriteLine("site ID: " + manager.GetSiteID(args[0]));
                manager.Refresh();

                SPSUrlMap map = new SPSUrlMap();
                StringBuilder canonical = new StringBuilder(2048);
                uint pcch = (uint)canonical.Capacity;
                map.GetCanonicalUrl(args[1], (uint)args[1].Length, canonical, ref pcch);
                Console.WriteLine("canonical URL: " + canonical);
                map.Refresh();
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
