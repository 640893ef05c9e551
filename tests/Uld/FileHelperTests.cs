/*
 * Checks how the file helper tells file types apart and reads path and URL text. Each sample pair
 * is written to a fresh temp file with the given extension, typed, then deleted. The same contents
 * are also typed straight from bytes, where only content can decide.
 */
using System;
using System.IO;
using System.Text;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.Sld;
using Xunit;

namespace Dial.Tests.Uld
{
    public class FileHelperTests
    {
        private static readonly IFileHelper Helper = FileHelper.DefaultInstance;

        [Fact]
        public void FileType_IsToldByExtension_ThenByContent()
        {
            var ldt = File.ReadAllBytes(UldData.File("panel.ldt"));
            var ies = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", "Core", "small.ies"));
            var uld = new UldProduct().SaveToArray();
            var sld = new SldProduct().SaveToArray();
            // Each pair is an extension and a content. The last three mismatch on purpose: LDT
            // text under .txt and under .uld, and plain text under .ldt.
            var files = new[] { (".uld", uld), (".sld", sld), (".ies", ies), (".txt", ldt), (".uld", ldt), (".ldt", Encoding.UTF8.GetBytes("no photometry")) };
            var types = new FileType[files.Length];
            for (var i = 0; i < files.Length; i++)
            {
                var file = UldData.TempFile(files[i].Item1);
                File.WriteAllBytes(file, files[i].Item2);
                types[i] = Helper.GetFileType(file);
                // TryDelete has to succeed on each file, so no temp file is left behind.
                Assert.True(Helper.TryDelete(file));
            }

            // A .uld that is no ULD is read by its content; a known extension wins over content.
            Assert.Equal(new[] { FileType.ULD, FileType.SLD, FileType.Ies, FileType.Eulumdat, FileType.Eulumdat, FileType.Eulumdat }, types);
            // A fresh temp path names no file, so it gives FileNotExists and not a type read from
            // its extension.
            Assert.Equal(FileType.FileNotExists, Helper.GetFileType(UldData.TempFile(".ldt")));
            // Two arbitrary bytes match no format and give Unknown.
            Assert.Equal(new[] { FileType.ULD, FileType.SLD, FileType.Eulumdat, FileType.Ies, FileType.Unknown },
                new[] { Helper.GetFileType(uld), Helper.GetFileType(sld), Helper.GetFileType(ldt), Helper.GetFileType(ies), Helper.GetFileType(new byte[] { 1, 2 }) });
        }

        [Fact]
        public void PathsAndUrls_AreTold()
        {
            // The space comes back percent-encoded as %20 in the returned URL.
            Assert.True(Helper.TryGetUrl("https://127.0.0.1/a b.ldt", out var url));
            Assert.Equal("https://127.0.0.1/a%20b.ldt", url);
            // On failure the out value is the empty string, not null.
            Assert.False(Helper.TryGetUrl("/tmp/a.ldt", out url));
            Assert.Equal("", url);
            Assert.True(Helper.TryGetLocalPath("/tmp/a.ldt", out var path));
            Assert.Equal("/tmp/a.ldt", path);
            // Only rooted local paths pass; a bare file name and an http URL both fail.
            Assert.False(Helper.TryGetLocalPath("a.ldt", out _));
            Assert.False(Helper.TryGetLocalPath("http://127.0.0.1/a.ldt", out _));
        }
    }
}
