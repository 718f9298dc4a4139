/*
 * Returns a path in the app's personal folder, first seeding that file from the bundled
 * AlteDorDB.db3 asset if it does not exist yet.
 */
using System;
using System.IO;
using Android.Content;
using Android.Widget;
using Android.Webkit;
using Android.Content.PM;
using Android.App;





namespace AlteDor.Droid
{
    public class FileAccessHelper
    {
        public static string GetLocalFilePath(string filename)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string dbPath = Path.Combine(path, filename);

            CopyDatabaseIfNotExists(dbPath);

            return dbPath;

        }

        private static void CopyDatabaseIfNotExists(string dbPath)
        {

            // An existing file is never overwritten, so later calls keep whatever the app has
            // written to it.
            if (!File.Exists(dbPath))
            {
                using (var br = new BinaryReader(Android.App.Application.Context.Assets.Open("AlteDorDB.db3")))
                {
                    using (var bw = new BinaryWriter(new FileStream(dbPath, FileMode.Create)))
                    {
                        byte[] buffer = new byte[2048];
                        int length = 0;
                        // Only the bytes actually read are written, so a 5000-byte asset is copied
                        // as 2048, 2048 and 904.
                        while ((length = br.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            bw.Write(buffer, 0, length);
                        }
                    }
                }
            }

        }

    }
}
