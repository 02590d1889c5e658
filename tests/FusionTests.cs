using System;
using System.Collections.Generic;
using System.IO;
using lorroLin;
using Xunit;

namespace Tests
{
    public class FusionTests
    {
        [Fact]
        public void ListsMonoCache()
        {
            var e = new AssemblyCacheEnum("System");
            Assert.NotNull(e.GetNextAssembly());
        }
    }
}
