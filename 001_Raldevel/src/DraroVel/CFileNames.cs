/*
 * Holds a file name split into a base name and an extension, and rebuilds the full name; a
 * subclass adds a folder list.
 */
namespace DraroVel
{
	public class CFileName
	{
		string FileNameWithoutExtension_ = "";
		string Extension_ = "";

		public CFileName(string fileNameWithoutExtension, string extension)
		{
			FileNameWithoutExtension_ = fileNameWithoutExtension;
			Extension_ = extension;
		}
	
		#region Properties
		public string FileNameWithoutExtension{get{return FileNameWithoutExtension_;} set{FileNameWithoutExtension_ = value;}}
		public string Extension{get{return Extension_;} set{Extension_ = value;}}

		public bool HasExtension
		{get{return Extension != null && Extension != "";}}

		/// <summary>
		/// The dot is added only with a non-empty extension: "report" and "txt" give "report.txt",
		/// while "report" and "" give "report".
		/// </summary>
		public string FileNameWithExtension
		{get{string fileNameWithExtension = FileNameWithoutExtension + (HasExtension ? "." + Extension : ""); return fileNameWithExtension;}}
		#endregion
	}

	public class CFileNameWithFolder : CFileName
	{
		string[] Folders_;

		public CFileNameWithFolder(string fileNameWithoutExtension, string extension, string[] folders) :
			base(fileNameWithoutExtension, extension)
		{
			Folders_ = folders;
		}

		/// <summary>
		/// A null folder list is replaced by an empty array on first read.
		/// </summary>
		public string[] Folders{get{if(Folders_ == null)Folders = new string[0]; return Folders_;} set{Folders_ = value;}}
	}
}
