// Stand-in for the SevenZipExtractor class of the outside SevenZip library, which no package
// registry serves. It holds only the members that the download classes call and hands the work
// on to the SharpCompress package, which reads 7z archives.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;

namespace SevenZip
{
    public class SevenZipExtractor : IDisposable
    {
        private readonly SevenZipArchive archive;
        private readonly List<SevenZipArchiveEntry> files;

        public SevenZipExtractor(Stream archiveStream)
        {
            archive = SevenZipArchive.Open(archiveStream);
            files = archive.Entries.Where(e => !e.IsDirectory).ToList();
            ArchiveFileNames = new ReadOnlyCollection<string>(files.Select(e => e.Key).ToList());
        }

        /// <summary>
        /// The names of the files in the archive, in the order that ExtractFile takes.
        /// </summary>
        public ReadOnlyCollection<string> ArchiveFileNames { get; private set; }

        public void ExtractFile(int index, Stream stream)
        {
            files[index].WriteTo(stream);
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
