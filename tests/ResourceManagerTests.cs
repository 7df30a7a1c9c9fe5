/*
 * One test a job of the resource manager and the URL map, through the classes a caller creates.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using SPSResourceManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests the resource manager and URL map through the coclass interfaces, creating fresh
    /// instances in each test. Answers checks a returned session by querying it for Riid. The
    /// canonical-URL test relies on the length argument being read back after the call.
    /// </summary>
    public class ResourceManagerTests
    {
        private static readonly Guid Riid = new Guid("0F1E2D3C-4B5A-6978-8796-A5B4C3D2E1F0");

        private static bool Answers(object session)
        {
            // A readonly field can't be passed by ref, so QueryInterface gets a local copy.
            Guid riid = Riid;
            IntPtr unknown = Marshal.GetIUnknownForObject(session), asked;
            // A zero HRESULT means the session supports Riid. Both pointers are released
            // afterwards so the reference counts balance, asked only when the query succeeded and
            // set it.
            bool answers = Marshal.QueryInterface(unknown, ref riid, out asked) == 0;
            Marshal.Release(unknown);
            if (answers)
                Marshal.Release(asked);
            return answers;
        }

        [Fact]
        public void CreateSessionAnswersTheRiidAskedFor()
        {
            ResourceManager manager = new ResourceManager();
            Guid riid = Riid;
            Assert.True(Answers(manager.CreateSession("portal", ResourceType.SiteDatabase, ResourceAccessRights.ReadOnly, ref riid)));
            Assert.True(Answers(manager.CreateSession("portal", ResourceType.PeopleDatabase, ResourceAccessRights.ReadWrite, ref riid, ResourceFlags.FastLoadEnable)));
            Assert.Throws<ArgumentException>(() => manager.CreateSession("", ResourceType.SiteDatabase, ResourceAccessRights.ReadOnly, ref riid));
        }

        [Fact]
        public void GetSiteIDIsStableForOneNameAndDiffersBetweenTwo()
        {
            ResourceManager manager = new ResourceManager();
            Assert.Equal(manager.GetSiteID("portal"), new ResourceManager().GetSiteID("portal"));
            Assert.NotEqual(manager.GetSiteID("portal"), manager.GetSiteID("search"));
            Assert.Throws<ArgumentException>(() => manager.GetSiteID(""));
        }

        [Fact]
        public void GetCanonicalUrlFillsTheBufferAndSetsTheCountNeededWhenItIsTooSmall()
        {
            SPSUrlMap map = new SPSUrlMap();
            string url = "HTTP://Portal:80/Sites/Home";
            StringBuilder canonical = new StringBuilder(64);
            uint pcch = 64;
            map.GetCanonicalUrl(url, (uint)url.Length, canonical, ref pcch);
            // After success pcch holds the length written, so only that many characters are
            // compared.
            Assert.Equal("http://portal/Sites/Home", canonical.ToString(0, (int)pcch));

            // A 10-character buffer is too small. The 24-character canonical URL needs 25 with its
            // terminating null, which pcch reports after the call fails with the Win32
            // insufficient-buffer HRESULT.
            pcch = 10;
            COMException e = Assert.Throws<COMException>(() => map.GetCanonicalUrl(url, (uint)url.Length, new StringBuilder(10), ref pcch));
            Assert.Equal(unchecked((int)0x8007007A), e.ErrorCode);
            Assert.Equal(25u, pcch);
        }

        [Fact]
        public void RefreshSucceedsOnBoth()
        {
            new ResourceManager().Refresh();
            new SPSUrlMap().Refresh();
        }
    }
}
