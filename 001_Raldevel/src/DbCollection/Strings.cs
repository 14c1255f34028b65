/*
 * Localized UI and status texts are held as public static string fields. The static constructor
 * fills all of them once from the embedded resource set DbCollection.Strings in this assembly.
 * Because loading happens in the type initializer, each text is read with the UI culture current
 * at the first use of the class. No code here reloads them, so a later change of culture does not
 * affect the stored texts.
 */
namespace DbCollection
{
	using System.Resources;
	using System.Reflection;

	/// <summary>
	///  Class for localized strings
	/// </summary>
	public class Strings
	{
		/// <summary>
		/// Each field holds the resource entry of the same name; a name with no entry in the
		/// resources leaves its field null.
		/// </summary>
		public static string Duration;

		public static string Count;

		public static string Ok;

		public static string Failed;

		public static string FromDb;

		public static string FromCache;

		public static string FromDbs;

		public static string FromCaches;

		public static string FromCacheAndDb;

		public static string NotFoundInCache;

		public static string Missing;

		public static string MissingQuery;

		public static string AgeItem;

		public static string CacheOverflowException;

		public static string PercentException;

		public static string NotFoundInDb;

		public static string NotFoundInCacheDb;

		public static string SavedQuery;

		public static string txtStop;

		public static string txtRefresh;

		public static string txtConfirmation;

		public static string qDeletePrevQuery;

		public static string txtSaveAsDialog;

		public static string txtSaveAs;

		public static string qDeleteSelQuery;

		public static string qRewriteSelQuery;

		public static string wRewriteStandartQuery;

		public static string wOnlySelect;
		public static string wValidQuery;
		public static string wError;
		public static string wLargeFile;
		public static string sQueryCompleted;
		public static string sQueryExec;
		public static string sQueryError;
		public static string sSave;
		public static string txtStopSaving;
		public static string sCancel;

        /// <summary>
        /// Runs once, before the first access to any member of Strings, and assigns every field
        /// from the same ResourceManager.
        /// </summary>
        static Strings()
        {
			// GetExecutingAssembly is the assembly containing this code, which is where the
			// resources are looked up.
			Assembly assembly = Assembly.GetExecutingAssembly();
            // The base name must match the embedded resource name exactly (Strings.resx beside
            // this file). If it does not, the first GetString call throws
            // MissingManifestResourceException, and the type initializer fails for the whole class.
            ResourceManager rm = new ResourceManager( "DbCollection.Strings", assembly );

            // Each key must match its resource name exactly; a misspelled key yields null rather
            // than an error, and the mismatch shows only when the text is displayed.
            Duration = rm.GetString("Duration");
			Count = rm.GetString("Count");
            Ok = rm.GetString("Ok");
            Failed = rm.GetString("Failed");
            FromDb = rm.GetString("FromDb");
            FromCache = rm.GetString("FromCache");
            FromDbs = rm.GetString("FromDbs");
            FromCaches = rm.GetString("FromCaches");
            NotFoundInCache = rm.GetString("NotFoundInCache");
            Missing = rm.GetString("Missing");
            MissingQuery = rm.GetString("MissingQuery");
            SavedQuery = rm.GetString("SavedQuery");
            FromCacheAndDb = rm.GetString("FromCacheAndDb");
            AgeItem = rm.GetString("AgeItem");
            PercentException = rm.GetString("PercentException");
            CacheOverflowException = rm.GetString("CacheOverflowException");
            NotFoundInDb = rm.GetString("NotFoundInDb");
            NotFoundInCacheDb = rm.GetString("NotFoundInCacheDb");

            // The second group follows the same rule, with one key per field named identically to
            // the field.
            txtStop = rm.GetString("txtStop");
            txtRefresh = rm.GetString("txtRefresh");
            txtConfirmation = rm.GetString("txtConfirmation");
            qDeletePrevQuery = rm.GetString("qDeletePrevQuery");
            txtSaveAs = rm.GetString("txtSaveAs");
            txtSaveAsDialog = rm.GetString("txtSaveAsDialog");
            qDeleteSelQuery = rm.GetString("qDeleteSelQuery");
            qRewriteSelQuery = rm.GetString("qRewriteSelQuery");            
            wRewriteStandartQuery = rm.GetString("wRewriteStandartQuery");
            wOnlySelect = rm.GetString("wOnlySelect");
            wValidQuery = rm.GetString("wValidQuery");
            wError = rm.GetString("wError");
            wLargeFile = rm.GetString("wLargeFile");            
            sQueryCompleted = rm.GetString("sQueryCompleted");
            sQueryExec = rm.GetString("sQueryExec");
            sQueryError = rm.GetString("sQueryError");
            sSave = rm.GetString("sSave");
            txtStopSaving = rm.GetString("txtStopSaving");
            sCancel = rm.GetString("sCancel");  
        }
    }
}
