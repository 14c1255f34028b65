/*
 * Builds the manifest resource name of an embedded file by joining the namespace, the folder path
 * and the file name with dots.
 */
#region Using directives


using System.Resources;
#endregion

namespace DraroVel
{
	public class CResourceFile
	{
		private string Namespace_;
		private CFileNameWithFolder FileNameWithFolder_;


		public CResourceFile(string nameSpace, string fileNameWithoutExtension, string fileExtension, string[] folders)
		{
			Namespace = nameSpace;
			FileNameWithFolder = new CFileNameWithFolder(fileNameWithoutExtension, fileExtension, folders);
		}

		public string Namespace
		{
			get
			{
				return Namespace_;
			}
			set
			{
				Namespace_ = value;
			}
		}
		
		public CFileNameWithFolder FileNameWithFolder
		{
			get
			{
				return FileNameWithFolder_;
			}
			set
			{
				FileNameWithFolder_ = value;
			}
		}

		public string ResourceName
		{
			get
			{

				string ret = this.Namespace;
				// For Namespace "App" and folders {"Res", "Img"} this gives "App.Res.Img."
				// followed by FileNameWithExtension. With no folders it gives "App." followed by
				// it.
				string folders = CreateString(FileNameWithFolder.Folders, ".");
				ret = 
					ret + "." + 
					(folders.Length > 0 ? folders + "." : "") + 
					FileNameWithFolder.FileNameWithExtension;
				return ret;
			}
		}

		/// <summary>
		/// Joins the items and removes the trailing delimiter; an empty array gives an empty
		/// string.
		/// </summary>
		private string CreateString(string[] array, string delimiter)
		{
			string ret = "";
			foreach(string s in array)
				ret += s + delimiter;
			// Removes only the delimiter added after the last item, so {"Res", "Img"} gives
			// "Res.Img".
			if (ret.Length > 0)
				ret = ret.Remove(ret.Length - delimiter.Length, delimiter.Length);
			return ret;
		}
	}
}
