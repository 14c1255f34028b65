/*
 * Binds the public properties of one object to a DevExpress vertical grid. SetView reads each
 * property described in PropertiesInfo and wraps its value with the name, categories, description,
 * format and editing flags in a CValue. It then either builds a CValuesVgView over those values
 * or, when refreshing, overwrites the existing entries and tells that view to redraw. Edits come
 * back through each CValue's Changed event. Value_Changed writes the value onto the object and
 * refreshes all rows, or on failure restores the object's real value. Focus changes in the grid
 * raise SelectedPropertyChanged with the matching CPropertyInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using BaseClasses;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Events;
using DraroVel;

namespace Settings
{
    public class CPropertiesVgView : IDisposable
    {
        private object Object_;
        private VGridControl PropertiesVg_;
        private CMemberInfoCollection PropertiesInfo_;
        /// <summary>
        /// Stays null until a SetView call runs with a non-null object. Sorted's setter and Dispose
        /// use it without a null check.
        /// </summary>
        private CValuesVgView valuesVgView;
        private bool Sorted_;

        private bool ShowType_ = false;
        private bool ShowErrorMessages_ = true;
        private EditorRow ParentRow_ = null;

        public CPropertiesVgView(VGridControl propertiesVg, object obj, CMemberInfoCollection propertiesInfo, bool showType)
            : this(propertiesVg, obj, propertiesInfo, showType, false, null)
        {
        }

        public CPropertiesVgView(VGridControl propertiesVg, object obj, CMemberInfoCollection propertiesInfo, bool showType, bool sorted)
            : this(propertiesVg, obj, propertiesInfo, showType, sorted, null)
        {
        }

        public CPropertiesVgView(VGridControl propertiesVg, object obj, CMemberInfoCollection propertiesInfo, bool showType, EditorRow parentRow)
            : this(propertiesVg, obj, propertiesInfo, showType, false, parentRow)
        {            
        }

        /// <summary>
        /// Every other constructor chains here. The view is built immediately with refreshing
        /// false, so a new CValuesVgView is created whenever obj is not null.
        /// </summary>
        public CPropertiesVgView(VGridControl propertiesVg, object obj, CMemberInfoCollection propertiesInfo, bool showType, bool sorted, EditorRow parentRow)
        {
            PropertiesVg_ = propertiesVg;
            Object_ = obj;
            PropertiesInfo_ = propertiesInfo;
            ShowType_ = showType;
            ParentRow_ = parentRow;
            Sorted_ = sorted;
            SetView(false);
        }

        public object Object
        {
            get { return Object_; }
            set
            {
                Object_ = value;
                // The PropertiesInfo setter already runs SetView(false), which derives
                // descriptions from the new object. The next line then runs SetView(false) again
                // with those descriptions in place.
                PropertiesInfo = null;
                SetView(false);
            }
        }

        public bool Sorted
        {
            get { return Sorted_; }
            set
            {
                Sorted_ = value;
                valuesVgView.Sorted = value;
            }
        }

        public VGridControl PropertiesVg
        {
            get { return PropertiesVg_; }
        }

        /// <summary>
        /// Any assignment rebuilds the view. Assigning null makes SetView derive the descriptions
        /// from Object again.
        /// </summary>
        public CMemberInfoCollection PropertiesInfo
        {
            get { return PropertiesInfo_; }
            set
            {
                PropertiesInfo_ = value;
                SetView(false);
            }
        }

        public bool ShowErrorMessages
        {
            get { return ShowErrorMessages_; }
            set { ShowErrorMessages_ = value; }
        }

        public string FocusedRowName
        {
            get
            {
                return PropertiesVg_.FocusedRow.Name;
            }
            // Searches only three levels: top-level rows, their children and their grandchildren.
            // No match leaves focus where it was. If several rows share the name, the last one
            // visited is focused.
            set
            {
                foreach (BaseRow r1 in PropertiesVg_.Rows)
                {
                    if (r1.Name == value)
                        PropertiesVg_.FocusedRow = r1;

                    foreach (BaseRow r2 in r1.ChildRows)
                    {
                        if (r2.Name == value)
                            PropertiesVg_.FocusedRow = r2;

                        foreach (BaseRow r3 in r2.ChildRows)
                        {
                            if (r3.Name == value)
                                PropertiesVg_.FocusedRow = r3;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Records the expanded state of rows that have children, at the top two levels only.
        /// Dictionary.Add throws ArgumentException if two such rows share a name. Setting the
        /// property passes each entry to ExpandRow, and names with no matching row are ignored.
        /// </summary>
        public Dictionary<string, bool> ExpandedRowsNames
        {
            get
            {
                Dictionary<string, bool> d = new Dictionary<string, bool>();
                foreach (BaseRow r1 in PropertiesVg_.Rows)
                {
                    if (r1.HasChildren)
                    {

                        d.Add(r1.Name, r1.Expanded);
                        foreach (BaseRow r2 in r1.ChildRows)
                            if (r2.HasChildren)
                                d.Add(r2.Name, r2.Expanded);
                    }
                }

                return d;
            }
            set
            {
                foreach (string n in value.Keys)
                    ExpandRow(n, value[n]);

            }
        }
        public delegate void SelectedPropertyChangedEventHandler(CPropertyInfo newProperty);

        public void SetView(bool refreshing)
        {
            // With refreshing true, only the values in the existing view are updated, so there is
            // nothing to do when no view exists yet. With refreshing false, a new CValuesVgView is
            // built.
            if (refreshing && valuesVgView == null)
                return;

            IDictionary dic = new ListDictionary();

            // Descriptions come from the object itself when it implements IPropertiesInfo;
            // otherwise they come from reflection over its type through CMemberInfoMethods. Both
            // assignments go through the property setter, which runs a nested SetView(false)
            // before this call continues.
            if (PropertiesInfo == null)
            {
                if (Object is IPropertiesInfo)
                {
                    IPropertiesInfo ipi = (IPropertiesInfo)Object;
                    PropertiesInfo = ipi.PropertiesInfo;
                }
                else if (Object != null)
                {
                    CMemberInfoMethods imi = new CMemberInfoMethods();
                    PropertiesInfo = imi.CreatePropertiesInfo(Object.GetType());
                }
            }

            // The current CValue objects may be replaced below, so their Changed handlers and the
            // grid's focus handler are detached first. Subscribe at the end attaches them again,
            // so each value and the grid carry the handler once.
            Unsubscribe();

            if (Object != null)
            {
                foreach (CPropertyInfo p in PropertiesInfo.Collection)
                {
                    // A property whose value cannot be read or wrapped is reported through
                    // CGui.Exception and left out of the grid. The remaining properties still
                    // load.
                    try
                    {
                        object value = Functions.GetPropertyValue(p.Name, Object);
                        CValue cv = new CValue(p.Name, p.NameToShow, p.Categories, p.Description, value, p.Type,
                            "", p.AllowEditing, p.IsBrowseable, p.PossibleValues);

                        // A double whose property has an empty format string gets
                        // CPropertyInfo.DoubleDefaultFormatString. Every other value, including a
                        // null one, keeps its property's own format string.
                        if (value != null && value.GetType() == typeof(double) && p.FormatString == "")
                        {
                            cv.FormatString = CPropertyInfo.DoubleDefaultFormatString;
                        }
                        else
                        {
                            cv.FormatString = p.FormatString;
                        }

                        // On refresh, the new CValue replaces the entry of the same name in the
                        // existing view's dictionary instead of a new view being built.
                        if (refreshing)
                            valuesVgView.Dictionary[cv.Name] = cv;
                        else
                            dic.Add(cv.Name, cv);
                    }
                    catch (Exception e)
                    {
                        CGui.Exception(e);
                    }
                }

                if (!refreshing)
                    valuesVgView = new CValuesVgView(PropertiesVg_, ShowType_, dic, false, Sorted, ParentRow_);
                else
                    valuesVgView.SetView(true);
            }

            // With a null object and no view from before, only the grid event is subscribed.
            Subscribe();
        }

        /// <summary>
        /// Only rows that have children, at the top two levels, are considered. Every such row with
        /// a matching name is set, not just the first one found.
        /// </summary>
        public void ExpandRow(string name, bool expanded)
        {
            foreach (BaseRow r1 in PropertiesVg_.Rows)
            {
                if (r1.HasChildren)
                {
                    if (r1.Name == name)
                        r1.Expanded = expanded;
                    foreach (BaseRow r2 in r1.ChildRows)
                        if (r2.HasChildren && r2.Name == name)
                            r2.Expanded = expanded;
                }
            }
        }

        #region Events

        private void Subscribe()
        {
            if (valuesVgView != null)
            {
                foreach (CValue p in valuesVgView.Dictionary.Values)
                {
                    p.Changed += new System.EventHandler(Value_Changed);
                }
            }
            PropertiesVg.FocusedRowChanged += new FocusedRowChangedEventHandler(PropertiesVg_FocusedRowChanged);
        }

        private void Unsubscribe()
        {
            if (valuesVgView != null)
            {
                foreach (CValue p in valuesVgView.Dictionary.Values)
                {
                    p.Changed -= new System.EventHandler(Value_Changed);
                }
            }
            PropertiesVg.FocusedRowChanged -= new FocusedRowChangedEventHandler(PropertiesVg_FocusedRowChanged);
        }

        public event SelectedPropertyChangedEventHandler SelectedPropertyChanged;

        protected void OnSelectedPropertyChanged(CPropertyInfo newProperty)
        {
            if (SelectedPropertyChanged != null)
                SelectedPropertyChanged(newProperty);
        }

        /// <summary>
        /// Writes the edited value onto the object and then refreshes every row from the object. If
        /// the write or the refresh throws, the error is logged, shown in a message box only when
        /// ShowErrorMessages is on, and the CValue is reset to the value the object now holds.
        /// </summary>
        private void Value_Changed(object sender, System.EventArgs e)
        {
            CValue cv = (CValue)sender;
            try
            {
                if (Object != null)
                    Functions.SetPropertyValue(cv.Name, Object, cv.Value);
                SetView(true);
            }
            catch (Exception ex)
            {
                CGui.Exception(ex);
                if (ShowErrorMessages_)
                    CGui.MessageBox(null, ex);
                object realValue = Functions.GetPropertyValue(cv.Name, Object);
                cv.Value = realValue;
            }
        }

        /// <summary>
        /// Only rows whose XtraRowTypeID is 1 or 2 are mapped to a property, looked up by row name
        /// in PropertiesInfo. Losing focus, any other row, or missing descriptions report null.
        /// </summary>
        private void PropertiesVg_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (e.Row == null)
            {
                OnSelectedPropertyChanged(null);
            }
            else if ((e.Row.XtraRowTypeID == 1 || e.Row.XtraRowTypeID == 2)
                && PropertiesInfo != null)
                OnSelectedPropertyChanged((PropertiesInfo[e.Row.Name] as CPropertyInfo));
            else
                OnSelectedPropertyChanged(null);
        }

        #endregion

        /// <summary>
        /// Handlers are detached before the values view is disposed. valuesVgView is used without a
        /// null check, so disposing a view that was built for a null object throws
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            Unsubscribe();
            valuesVgView.Dispose();
        }

        /// <summary>
        /// A null property gives the prompt text. A property whose description is null or empty
        /// gives the fallback text.
        /// </summary>
        public static string GetDescriptionLabelText(CPropertyInfo propertyInfo)
        {
            string description = "Select a setting to view its description.";
            if (propertyInfo != null)
            {
                description = propertyInfo.Description;
                if (description == null || description == "")
                    description = "No description available.";
            }
            return description;
        }

        /// <summary>
        /// Adds the prefix "category" and turns each space into an underscore while keeping every
        /// other character, so "Market Data" becomes "categoryMarket_Data".
        /// </summary>
        public static string GetCategoryName(string name)
        {
            string s = "category";
            foreach (char c in name)
                s += c == ' ' ? '_' : c;
            return s;
        }
    }
}
