/*
 * Launches the options calculator program: sets the form title, then starts the application
 * through the calculators manager singleton, passing BeforeRun as a callback that registers five
 * option calculators with the GUI.
 */
using System;
using Calculators;
using DraroVel;
namespace OptionsCalculators
{
    public class CMain
	{
        /// <summary>
        /// A single-threaded apartment main thread is needed for a Windows GUI.
        /// </summary>
        [STAThread]
        public static void Main() 
        {

            CGui.FormText = "MireRo Exotic Options Calculator";
            CCalculatorsManager.Instance.StartApplication(new System.Threading.ThreadStart(BeforeRun),true);
        }

        static private void BeforeRun()
        {
            // Each calculator is appended, in this order, to the Calculators collection shared
            // through the GUI singleton.
            CCalculatorsGui.Instance.Calculators.Add(new CCalculatorVanillaOption());
            CCalculatorsGui.Instance.Calculators.Add(new CCalculatorBinaryOption());
            CCalculatorsGui.Instance.Calculators.Add(new CCalculatorAsianOption());
            CCalculatorsGui.Instance.Calculators.Add(new CCalculatorBarrierOption());
            CCalculatorsGui.Instance.Calculators.Add(new CCalculatorLookbackOption());
        }
	}
}
