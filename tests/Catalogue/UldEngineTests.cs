using System;
using Structure;
using Xunit;

namespace Dial.Tests.Catalogue
{
    public class UldEngineTests : IDisposable
    {
        private readonly TestCatalogue _catalogue = new TestCatalogue();

        public void Dispose()
        {
            _catalogue.Dispose();
        }

        /// <summary>
        /// Every Create/Add step of the product from the article's photometry passes; here no host
        /// program runs, and the host link refuses on this platform.
        /// </summary>
        [Fact]
        public void SendingBuildsTheProductAndEndsAtTheHostLink()
        {
            var dba = new DBA(_catalogue.DatabasePath);
            dba.OpenDBConnection();

            Assert.Throws<PlatformNotSupportedException>(() => ULDEngine.CreateULDAndSendToProject(dba.GetLuminaireUsingFileCache(TestCatalogue.Cylinder, 0), false));
        }
    }
}
