/*
 * Holds the application-wide services as static members, so any code reaches the database layer,
 * logging, settings, icons and factories through one class instead of passing instances around.
 * Most services are created lazily on first read and reused after that. Log and TestForm are plain
 * slots that stay null until something assigns them.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using DraroVel;

namespace Raldevel
{
	/// <summary>
	/// !!! ВНИМАНИЕ !!! Запускать это приложения из Compact проекта!!!
	/// </summary>
	public class App
	{
		private static CDb Db_;
		private static Form TestForm_;

		private static Log.CLog Log_;

		private static Raldevel.Gui.CIcons Icons_;

		private static CApplicationSettings ApplicationSettings_;

		private static CAssemblyInfo AssemblyInfo_;

		private static CExceptionsFactoryPl ExceptionsFactory_;

		private static CTableFactoryPl TableFactory_;

		/// <summary>
		/// Created on first read. The CDb constructor subscribes to a factory event, so the first
		/// read of this property is what attaches that handler.
		/// </summary>
		static public CDb Db
		{
			get
			{
				if (Db_ == null)
					Db_ = new CDb();

				return Db_;
			}
		}

		static public Log.CLog Log
		{
			get
			{
				return Log_;
			}
			set
			{
				Log_ = value;
			}
		}

		static public Form TestForm
		{
			get
			{
				return TestForm_;
			}
			set
			{
				TestForm_ = value;
			}
		}

		static public CApplicationConfigurationPl Config
		{
			get
			{
				return CApplicationConfigurationPl.Instance;
			}
		}

		static public CAssemblyInfo AssemblyInfo
		{
			get
			{
				if (AssemblyInfo_ == null)
				{
					// Built once with fixed product, company and year values.
					AssemblyInfo_ = new CAssemblyInfo("PLaNETa", "", "Northwind Labs", 2004);
				}
				return AssemblyInfo_;
			}
		}

		static public CApplicationSettings ApplicationSettings
		{
			get
			{
				if (ApplicationSettings_ == null)
					ApplicationSettings_ = new CApplicationSettings();

				return ApplicationSettings_;
			}
			set
			{
				// Assigning settings applies them at once; assigning null throws when
				// ApplySettings is called on it.
				ApplicationSettings_ = value;
				ApplicationSettings_.ApplySettings();
			}
		}

		static public CCalculations Calculations
		{
			get
			{
				return CCalculations.Instance;
			}
		}

		static public Raldevel.Gui.CIcons Icons
		{
			get
			{
				if (Icons_ == null)
				{
					Icons_ = new Raldevel.Gui.CIcons();
				}

				return Icons_;
			}
		}

		static public CExceptionsFactoryPl ExceptionsFactory
		{
			get
			{
				if (ExceptionsFactory_ == null)
					ExceptionsFactory_ = new CExceptionsFactoryPl();

				return ExceptionsFactory_;
			}
		}

		static public CTableFactoryPl TableFactory
		{
			get
			{
				// The singleton is copied into the field on first read, and that same reference is
				// returned afterwards.
				if (TableFactory_ == null)
					TableFactory_ = CTableFactoryPl.Instance;

				return TableFactory_;
			}
		}

		/// <summary>
		/// Returns the latest last-write time among the .dll files in the startup folder. A file
		/// that throws while loading or being read is skipped. MinValue comes back when no file is
		/// counted, and Today when listing the folder fails.
		/// </summary>
		static public DateTime ReleaseDate
		{
			get
			{
				try
				{
					DirectoryInfo info = new DirectoryInfo(Application.StartupPath);
					FileInfo[] files = info.GetFiles("*.dll");
					DateTime maxDate = DateTime.MinValue;
					foreach (FileInfo file in files)
					{
						try
						{
							Assembly assembly = Assembly.LoadFile(file.FullName);
							DateTime date = File.GetLastWriteTime(file.FullName);
							if (date > maxDate)
								maxDate = date;
						}
						catch { }
					}
					return maxDate;
				}
				catch
				{
					return DateTime.Today;
				}
			}
		}
		
		
		

		public static void AddForm(Form form)
		{
			CGui.AddMdiForm(form);
		}

		public static bool IsNullObject(object obj)
		{
			bool retVal = CNullObjects.Instance.IsNullObject(obj);
			return retVal;
		}
	}
}
