/*
 * Loads images embedded as manifest resources in an assembly, and converts images to icons.
 * CResourceFile builds each resource name from the default namespace given to the constructor plus
 * the file name, extension and folders. The assembly is the one containing this class unless
 * another is assigned.
 */
using System.Reflection;
using System.IO;
using System.Resources;
using System.Drawing;

namespace DraroVel
{
	public class CResourceManager
	{
		public CResourceManager(string defaultNamespace)
		{
			DefaultNamespace				=	defaultNamespace;
		}

		public Assembly Assembly
		{
			set	{Assembly_		=	value;}
			get 
			{
				// Resolved on first read and then kept; assigning null makes the next read fall
				// back to the executing assembly again.
				if (Assembly_ == null)
					Assembly_	=	Assembly.GetExecutingAssembly();
				
				return Assembly_;
			}
		}
		public string DefaultNamespace
		{
			set	{DefaultNamespace_		=	value;}
			get {return DefaultNamespace_;}
		}
		
		#region Public Interface

		public Image GetImage(string fileNameWithoutExtension, string fileExtension, string []folders)
		{
			CResourceFile	resourceFile	=	new CResourceFile(DefaultNamespace, fileNameWithoutExtension,
																fileExtension, folders);

			Stream			imageStream		=	Assembly.GetManifestResourceStream(resourceFile.ResourceName);
			Image			img				=	null;
			
			// A name with no matching resource yields a null stream, and GetImage then returns
			// null instead of throwing.
			if (imageStream != null)
				img							=	Image.FromStream(imageStream, true);

			return img;
		}

		public string []GetAllResourceNames()
		{
			string	[]	names	=	Assembly.GetManifestResourceNames();
			return names;
		}

		public System.Drawing.Icon FromImageToIcon(System.Drawing.Image image)
		{
			System.Drawing.Icon		icon	=	null;
			
			// A null image gives a null icon; otherwise the image is copied into a Bitmap whose
			// HICON backs the new icon.
			if (image != null)
			{
				Bitmap	bmp		=	new Bitmap(image);
				icon		=	Icon.FromHandle(bmp.GetHicon());
			}
			
			return icon;
		}
		#endregion

		#region Private Fields

		string							DefaultNamespace_;
		Assembly						Assembly_;
		#endregion
	}
}
