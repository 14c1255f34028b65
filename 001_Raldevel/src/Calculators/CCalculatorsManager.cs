using System;
using System.Threading;
using System.Windows.Forms;

using DraroVel;

namespace Calculators
{
    /// <summary>
    /// Starts the calculators application: sets up the shared GUI, lets the caller register its
    /// calculators and runs the main calculators form. The path-dependent calculators lock on the
    /// instance around each Monte Carlo batch.
    /// </summary>
    public class CCalculatorsManager
    {
        #region Instance

        private static CCalculatorsManager Instance_;

        private CCalculatorsManager()
        {
        }

        public static CCalculatorsManager Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CCalculatorsManager();
                return Instance_;
            }
        }

        #endregion

        #region Start

        /// <summary>
        /// Runs the application on the calling thread until the main form closes.
        /// </summary>
        /// <param name="beforeRun">Called before the main form runs, to add the calculators.</param>
        /// <param name="showSplashScreen">Shows the splash screen while the application loads.</param>
        public void StartApplication(ThreadStart beforeRun, bool showSplashScreen)
        {
            Application.EnableVisualStyles();
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            Raldevel.frmSplashScreen splashScreen = null;
            try
            {
                if (showSplashScreen)
                {
                    splashScreen = new Raldevel.frmSplashScreen(CGui.FormText, Raldevel.App.AssemblyInfo.CopyrightText, false, false, null);
                    splashScreen.Show();
                    Application.DoEvents();
                }

                CGui.Icon = Raldevel.App.Icons.MainIcon;
                // The calculators read the stored assets (the Asset list, price currencies) from the caches.
                Raldevel.App.Db.LoadCaches(new OperationProgress.COperationProgress());
                beforeRun();
                CGui.MainMdiForm = CCalculatorsGui.Instance.MainForm;
            }
            catch (Exception exception)
            {
                CGui.MessageBox(null, exception);
                return;
            }
            finally
            {
                if (splashScreen != null)
                    splashScreen.Close();
            }

            Application.Run(CCalculatorsGui.Instance.MainForm);
        }

        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            CGui.MessageBox(CCalculatorsGui.Instance.MainForm, e.Exception);
        }

        #endregion
    }
}
