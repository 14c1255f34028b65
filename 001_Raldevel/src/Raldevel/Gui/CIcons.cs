/*
 * Supplies the application's images and icons from embedded resources, looked up by name through a
 * resource manager created on first use for this assembly. Images are read as PNG or ICO depending
 * on UsePngFormat, and the extension also names the resource folder. FromImageToIcon turns an
 * image into an Icon that owns its own copy of the handle. The main icon comes from a splash
 * screen form rather than from the resources.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using DevExpress.Utils;

namespace Raldevel.Gui
{
  public class CIcons
	{
    public CIcons()
		{
      
		}

    private DraroVel.CResourceManager ResourceManager_;
    private Icon MainIcon_;
    private bool UsePngFormat_ = true;

    public Icon MainIcon
    {
      get  
      { 
        if (MainIcon_ == null)
        {
          // The form is built only to read its icon, and the result is cached in MainIcon_.
          Raldevel.frmSplashScreen splashScreen = new Raldevel.frmSplashScreen("", "", false, false, null);

          MainIcon_ = splashScreen.Icon;
        }
        return MainIcon_; 
      }
    }

    public Image Asset
    {
      // Each of these properties fetches the image again on every read; nothing is cached here.
      get { return GetImage(enmIcons.Assets); }
    }

    public Image Currency
    {
      get { return GetImage(enmIcons.Currencies); }
    }

    public Image Portfolio
    {
      get { return GetImage(enmIcons.Portfolio); }
    }

    public Image Ctpt
    {
      get { return GetImage(enmIcons.Ctpt); }
    }

    public Image Trades
    {
      get { return GetImage(enmIcons.Trades); }
    }

    public Image Curve
    {
      get { return GetImage(enmIcons.Curves); }
    }

    public Image Volatility
    {
      get { return GetImage(enmIcons.Volatilities); }
    }

    public Image VarUnits
    {
      get { return GetImage(enmIcons.CustomerVar); }
    }

    public Image Prices
    {
      get { return GetImage(enmIcons.Prices); }
    }

    public Image PlReport
    {
      get { return GetImage(enmIcons.PlReport); }
    }

    public class enmIcons
    {
      public enmIcons()
      {
      }

      /// <summary>
      /// These strings are the resource names passed to GetImage.
      /// </summary>
      public static string Assets = "Assets";
      public static string Ctpt = "Ctpt";
      public static string Currencies = "Currencies";
      public static string Curves = "Curves";
      public static string CustomerVar = "Customer VaR";
      public static string PlReport = "PL Report";
      public static string Portfolio = "Portfolio";
      public static string Prices = "Prices";
      public static string Trades = "Trades";
      public static string Volatilities = "Volatilities";

      public static string PlNetDarkLight = "PLaNETa Dark, Light";
      public static string PlNetDark = "PLaNETa Dark";
      public static string PlNetLightSmall = "PLaNETa Light Small";
      public static string PlNetLight = "PLaNETa Light";
    }

		public DraroVel.CResourceManager ResourceManager
		{
			get
			{
				if (ResourceManager_ == null)
				{
					ResourceManager_ = new DraroVel.CResourceManager("Pl");
					ResourceManager_.Assembly = GetType().Assembly; //Each assembly has its own extractor of resources.
				}
				return ResourceManager_;
			}
		}

		private Icon GetIcon(string name)
		{
			Image img = GetImage(name);
			Icon result = FromImageToIcon(img);

			return result;
		}

		private Image GetImage(string name)
		{
			Image result = GetImageFromResources(name);
			return result;
		}

    public bool UsePngFormat
    {
      get { return UsePngFormat_; }
      set { UsePngFormat_ = value; }
    }

		private Image GetImageFromResources(string name)
		{
			// UsePngFormat defaults to true, so images are read as PNG unless it is changed.
			return GetImageFromResources(name, UsePngFormat);
		}

		private Image GetImageFromResources(string name, bool pngFormat)
		{
			// Returns an image based on its name. 
			Image result = GetImageFromResources(name, pngFormat ? "png" : "ico");
			return result;
		}

		//Extension is name of folder which contains icon.
		private Image GetImageFromResources(string imageName, string extension)
		{
			// The image is looked up under Icons followed by a folder named like the extension, so
			// a PNG image comes from the Icons, png folder path.
			Image result = ResourceManager.GetImage(imageName,
				extension,
				new string[] { "Icons", extension });
			return result;
		}

		public Icon FromImageToIcon(Image image)
		{
			Icon result = null;
			// A null image gives a null icon.
			if (image != null)
			{
				using (Bitmap bitmap = new Bitmap(image))
				{
					// GetHicon creates an unmanaged icon handle that Icon.FromHandle does not take
					// ownership of, so the icon is cloned before the handle is released.
					// DestroyIcon is called only on Windows NT platforms.
					IntPtr hIcon = bitmap.GetHicon();
					using (Icon temp = Icon.FromHandle(hIcon))
						result = (Icon)temp.Clone();
					// user32 is there only on Windows.
					if (Environment.OSVersion.Platform == PlatformID.Win32NT)
						DestroyIcon(hIcon);
				}
			}

			return result;
		}

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		private Icon GetIcon(ImageCollection ic, int index)
		{
			Image img = ic.Images[index];
			Icon result = FromImageToIcon(img);
			return result;
		}

		public Icon GetMarketIcon(enmMarketObjectType type)
		{
			Image img = Prices;

			// Prices is the default image; only FxRate and Volatility pick other images.
			if (type == enmMarketObjectType.FxRate)
				img = Currency;
			else if (type == enmMarketObjectType.Volatility)
				img = Volatility;

			Icon result = FromImageToIcon(img);

			return result;
		}
	}
}
