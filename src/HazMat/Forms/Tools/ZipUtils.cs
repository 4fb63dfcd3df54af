/*
 * Unpacks every file entry of a zip stream into a folder with SharpZipLib, recreating the entries'
 * subfolders, and includes a recursive helper that writes a folder tree into a zip output stream.
 * ExtractZipFile takes ownership of the stream it is given: its finally block closes the ZipFile
 * with IsStreamOwner set, which also closes that stream.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using Directory = System.IO.Directory;

namespace HazMat.Forms.Tools
{
    public class ZipUtils
    {
        public static void ExtractZipFile(Stream fs, string password, string outFolder)
        {
            ZipFile zf = null;
            try
            {
                zf = new ZipFile(fs);
                // The password is applied only when one is given; an empty or null value leaves
                // the archive read without one.
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    // Directory entries are skipped; the folders they describe are created below
                    // from each file's own path.
                    if (!zipEntry.IsFile)
                    {
                        continue;
                    }
                    string entryFileName = zipEntry.Name;

                    byte[] buffer = new byte[4096];
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    // Each entry name is combined with outFolder. Example: "1910/a.html" with
                    // outFolder "/docs/x" gives "/docs/x/1910/a.html", and "/docs/x/1910" is
                    // created first.
                    String fullZipToPath = Path.Combine(outFolder, entryFileName);
                    string directoryName = Path.GetDirectoryName(fullZipToPath);
                    if (directoryName.Length > 0)
                    {
                        Directory.CreateDirectory(directoryName);
                    }

                    // Unzip file in buffered chunks.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (zf != null)
                {
                    // Setting IsStreamOwner right before Close makes Close release the caller's
                    // stream along with the archive.
                    zf.IsStreamOwner = true;
                    zf.Close(); // Ensure we release resources
                }
            }
        }


        /// <summary>
        /// Adds every file under path to zipStream, files of a folder before its subfolders.
        /// folderOffset is how many leading characters of each full path to drop. Example: with
        /// root "/tmp/src/" (offset 9), "/tmp/src/a/b.txt" becomes entry "a/b.txt". Recursion
        /// passes the same offset so nested names stay relative to the top folder.
        /// </summary>
        private void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset)
        {
            string[] files = Directory.GetFiles(path);

            foreach (string filename in files)
            {
                FileInfo fi = new FileInfo(filename);
                string entryName = filename.Substring(folderOffset); // Makes the name in zip based on the folder
                entryName = ZipEntry.CleanName(entryName); // Removes drive from name and fixes slash direction
                ZipEntry newEntry = new ZipEntry(entryName);
                // Entry time and size come from the file on disk, so the archive keeps the
                // original modification times.
                newEntry.DateTime = fi.LastWriteTime;
                newEntry.Size = fi.Length;

                zipStream.PutNextEntry(newEntry);

                // Zip the file in buffered chunks
                // the "using" will close the stream even if an exception occurs
                byte[] buffer = new byte[4096];
                using (FileStream streamReader = File.OpenRead(filename))
                {
                    StreamUtils.Copy(streamReader, zipStream, buffer);
                }
                // Each entry is closed before the next PutNextEntry so its data ends at the right
                // place.
                zipStream.CloseEntry();
            }
            string[] folders = Directory.GetDirectories(path);
            foreach (string folder in folders)
            {
                CompressFolder(folder, zipStream, folderOffset);
            }
        }
    }
}
