using System;
using System.IO;
using AlteDor.Droid;
using Xamarin.Forms;


namespace AlteDor.Droid
{
	public class Configs : IConfigs
	{
		string dbPath;

		/// <summary>
		/// Gets the database path.
		/// </summary>
		/// <value>The database path.</value>
		public string DbPath
		{
			get {
				// Built once and cached. On Android, Personal is the app's private files folder.
				if (dbPath == null)
				{
					dbPath = Path.Combine(System.Environment.GetFolderPath ( System.Environment.SpecialFolder.Personal), "Starfish.db3");
				}
				return dbPath;
			}
		}
	}
}
