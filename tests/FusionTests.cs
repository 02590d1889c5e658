/*
 * Builds a temporary cache tree of assembly folders, each named by version, culture and token and
 * holding an empty dll, then publishes its root through the FUSION_CACHE_ROOT environment
 * variable. The tests then read that tree through AssemblyCacheEnum and
 * AssemblyCacheInstallReferenceEnum. CacheFixture is an xUnit class fixture, so the tree exists
 * before any test in FusionTests runs and Dispose removes it afterwards. The tests check
 * enumeration order, the null returned at the end, filtering by a partial name, COMException on
 * malformed names, and parsing of a tab-separated references file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using lorroLin;
using Xunit;

namespace Tests
{
    // Lays out a small cache folder, as Mono's, and points the fusion.dll stand-in at it.
    public sealed class CacheFixture : IDisposable
    {
        /// <summary>
        /// This GUID is written to references.txt once in braces and once bare, so the reader must
        /// accept both forms.
        /// </summary>
        public static readonly Guid Scheme = new Guid("8cedc215-ac4b-488b-93c0-a50a49cb2fb8");
        /// <summary>
        /// A fresh GUID in the folder name keeps separate runs from sharing or deleting each
        /// other's tree.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "cache-" + Guid.NewGuid());

        public CacheFixture()
        {
            Add("Alpha", "1.0.0.0_", "0123456789abcdef");
            Add("Alpha", "2.0.0.0_", "0123456789abcdef");
            string beta = Add("Beta", "1.0.0.0_de", "fedcba9876543210");
            // Each line holds scheme, identifier and description separated by tabs. The second
            // line's description is empty and is expected back as "".
            File.WriteAllText(Path.Combine(beta, "references.txt"),
                "{" + Scheme + "}\tSetup\tInstalled by setup\n" + Scheme + "\tUpdater\t\n");
            // This is set last, after the tree is complete; the enumerators are only constructed
            // inside tests.
            Environment.SetEnvironmentVariable("FUSION_CACHE_ROOT", root);
        }

        string Add(string name, string versionCulture, string token)
        {
            string folder = Path.Combine(root, name, versionCulture + "_" + token);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name + ".dll"), "");
            return folder;
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }
    }

    public class FusionTests : IClassFixture<CacheFixture>
    {
        [Fact]
        public void ListsAllAssembliesThenStaysAtTheEnd()
        {
            AssemblyCacheEnum e = new AssemblyCacheEnum(null);
            // The expected order is Alpha's versions ascending, then Beta.
            Assert.Equal("Alpha, Version=1.0.0.0, Culture=neutral, PublicKeyToken=0123456789abcdef", e.GetNextAssembly());
            Assert.Equal("Alpha, Version=2.0.0.0, Culture=neutral, PublicKeyToken=0123456789abcdef", e.GetNextAssembly());
            Assert.Equal("Beta, Version=1.0.0.0, Culture=de, PublicKeyToken=fedcba9876543210", e.GetNextAssembly());
            // The second null shows the enumerator stays at the end instead of starting over.
            Assert.Null(e.GetNextAssembly());
            Assert.Null(e.GetNextAssembly());
        }

        [Fact]
        public void ANameNarrowsTheListAndAMalformedOneThrows()
        {
            // The lower-case "alpha" still matches the "Alpha" folder, and Version narrows the
            // result to a single entry.
            AssemblyCacheEnum e = new AssemblyCacheEnum("alpha, Version=2.0.0.0, Culture=neutral");
            Assert.Equal("Alpha, Version=2.0.0.0, Culture=neutral, PublicKeyToken=0123456789abcdef", e.GetNextAssembly());
            Assert.Null(e.GetNextAssembly());

            // An unknown name yields an empty enumeration rather than an exception.
            Assert.Null(new AssemblyCacheEnum("Gamma").GetNextAssembly());
            Assert.Throws<COMException>(() => new AssemblyCacheEnum("Alpha, Version"));
            Assert.Throws<COMException>(() => new AssemblyCacheInstallReferenceEnum("Alpha, Size=2"));
        }

        [Fact]
        public void ReadsTheInstallReferencesOfAnAssembly()
        {
            AssemblyCacheInstallReferenceEnum e = new AssemblyCacheInstallReferenceEnum("Beta, Version=1.0.0.0, Culture=de");
            InstallReference first = e.GetNextReference();
            Assert.Equal(CacheFixture.Scheme, first.GuidScheme);
            Assert.Equal("Setup", first.Identifier);
            Assert.Equal("Installed by setup", first.Description);
            InstallReference second = e.GetNextReference();
            Assert.Equal("Updater", second.Identifier);
            Assert.Equal("", second.Description);
            Assert.Null(e.GetNextReference());

            // Alpha has no references.txt, so its enumeration is empty.
            Assert.Null(new AssemblyCacheInstallReferenceEnum("Alpha").GetNextReference());
        }
    }
}
