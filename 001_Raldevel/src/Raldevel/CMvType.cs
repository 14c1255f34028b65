/*
 * Names a set of MV components and offers shared presets. Full has six entries, Classic is made
 * from Full without default(enmMvComponents), and Options holds OptionsMv only. Each preset is
 * built on first access, and the same instance is returned afterwards, so changing a preset's
 * components changes it for every caller. GetMvType maps a calculation function to a preset,
 * falling back to MvDefault, which is Full.
 */
using System;
using System.Collections.Generic;
using BaseClasses;

namespace Raldevel
{
    public class CMvType
    {
        private static CMvType MvClassic_;
        private static CMvType MvFull_;
        private static CMvType OptionsMv_;
        private string Name_;

        /// <summary>
        /// Insertion order is kept, and duplicates are possible through AddMvComponents.
        /// </summary>
        private List<enmMvComponents> MvComponentsToUse_ = new List<enmMvComponents>();

        public CMvType() { }
        public CMvType(enmMvComponents mvComponent) { AddMvComponents(mvComponent); }
        public CMvType(string name, params enmMvComponents[] mvComponents) { Name_ = name; AddMvComponents(mvComponents); }

        public static CMvType CreateMvTypeWithName(enmMvComponents mvComponent)
        {
            CMvType mvType = new CMvType(mvComponent);
            // Uses the component's display name as the name of the type.
            mvType.Name = CReflectionFunctions.Instance.GetEnumDisplayName(mvComponent);
            return mvType;
        }

        public List<enmMvComponents> MvComponentsToUse
        {
            get
            {
                // Returns a copy, so edits to the returned list do not change this type.
                List<enmMvComponents> out_ = new List<enmMvComponents>(MvComponentsToUse_);
                return out_;
            }
        }

        /// <summary>
        /// This method skips a component that is already present, while AddMvComponents adds
        /// without that check.
        /// </summary>
        public void AddMvComponent(enmMvComponents mvComponent) { if (!MvComponentsToUse_.Contains(mvComponent)) MvComponentsToUse_.Add(mvComponent); }
        public void AddMvComponents(IEnumerable<enmMvComponents> mvComponents) { MvComponentsToUse_.AddRange(mvComponents); }
        public void AddMvComponents(params enmMvComponents[] mvComponents) { AddMvComponents((IEnumerable<enmMvComponents>)mvComponents); }
        /// <summary>
        /// List.Remove removes only the first matching entry, so a component added twice remains
        /// once.
        /// </summary>
        public void RemoveMvComponents(params enmMvComponents[] mvComponents) { foreach (enmMvComponents mvc in mvComponents) MvComponentsToUse_.Remove(mvc); }
        public void ClearMvComponents() { MvComponentsToUse_.Clear(); }
        public bool ContainsMvComponent(enmMvComponents mvComponent) { bool out_ = MvComponentsToUse_.Contains(mvComponent); return out_; }

        public string Name { get { return Name_; } set { Name_ = value; } }

        public static CMvType MvClassic
        {
            get
            {
                if (MvClassic_ == null)
                {
                    MvClassic_ = new CMvType();
                    MvClassic_.Name = "Classic MV";
                    // Built from a copy of Full's components, so Full stays unchanged; the single
                    // removal below turns Full's six entries into five.
                    MvClassic_.AddMvComponents(MvFull.MvComponentsToUse);
                    MvClassic_.RemoveMvComponents(default(enmMvComponents));
                }
                return MvClassic_;
            }
        }

        public static CMvType MvFull
        {
            get
            {
                if (MvFull_ == null)
                {
                    string name = "Full MV";
                    enmMvComponents[] mvComponents = new enmMvComponents[] { 
                        enmMvComponents.SecuritiesCashPositionMv, 
                        default(enmMvComponents),
                        enmMvComponents.SecuritiesFutureFlowsMv, 
                        enmMvComponents.MoneyFutureFlowsMv, 
                        enmMvComponents.OptionsMv, 
                        enmMvComponents.OtherDerivativesMv };
                    MvFull_ = new CMvType(name, mvComponents);
                }
                return MvFull_;
            }
        }

        public static CMvType OptionsMv
        {
            get
            {
                if (OptionsMv_ == null)
                {
                    string name = "Options MV";
                    enmMvComponents[] mvComponents = new enmMvComponents[] { enmMvComponents.OptionsMv };
                    OptionsMv_ = new CMvType(name, mvComponents);
                }
                return OptionsMv_;
            }
        }

        public static CMvType MvDefault { get { return MvFull; } }

        public static CMvType GetMvType(CCalculationsOptions.enmFunctions function)
        {
            // Functions other than the three mapped ones get MvDefault.
            CMvType out_ = MvDefault;
            if (function == CCalculationsOptions.enmFunctions.FullMV) out_ = MvFull;
            else if (function == CCalculationsOptions.enmFunctions.ClassicMV) out_ = MvClassic;
            else if (function == CCalculationsOptions.enmFunctions.OptionsMV) out_ = OptionsMv;
            return out_;
        }

        public override string ToString()
        {
            // Types built with the parameterless or single-component constructor have no name, so
            // this returns null for them.
            string out_ = Name;
            return out_;
        }
    }
}
