/*
 * Shows a dictionary of CValue objects as editable rows of a DevExpress vertical grid and writes
 * user edits back into those objects. Rows sit either under category rows built from each value's
 * category path or, when a parent row is given, directly under that row. SetView builds the rows
 * or refreshes their values, choosing an editor by type, format, browseability and possible
 * values. Vg_RowChanged converts edited cell values back, handling null entries, enums, times and
 * percentages. SetView detaches the RowChanged handler while it works and attaches it again at the
 * end.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Events;
using DraroVel;
using BaseClasses;



namespace Settings
{

public class CValuesVgView : IDisposable
{
    /// <summary>
    /// Keyed by CValue name; rows carry the same name, which is how refreshes and edits find their
    /// value.
    /// </summary>
    private IDictionary Dictionary_ = new ListDictionary();
    private bool ShowType_ = false;
    private bool ShowErrorMessages_ = false;
    /// <summary>
    /// When set, rows are added as its children, and neither category rows nor the grid layout
    /// setup are used.
    /// </summary>
    private EditorRow ParentRow_ = null;
    /// <summary>
    /// In sorted mode the dictionary is kept in key order and new category rows are inserted
    /// alphabetically.
    /// </summary>
    private bool Sorted_ = false;

    private VGridControl Vg_;


    
    
    public CValuesVgView(VGridControl vg, bool showType, 
        IDictionary dictionary, bool showErrorMessages) : this(vg, showType, dictionary, showErrorMessages, false, null)
    {
    }

    
    public CValuesVgView(VGridControl vg, bool showType, 
        IDictionary dictionary, bool showErrorMessages, bool sorted) : this(vg, showType, dictionary, showErrorMessages, sorted, null)
    {
    }

    public CValuesVgView(VGridControl vg, bool showType, IDictionary dictionary, bool showErrorMessages, EditorRow parentRow) : this(vg, showType, dictionary, showErrorMessages, false, parentRow)
    {
    }

    
    public CValuesVgView(VGridControl vg, bool showType, 
        IDictionary dictionary, bool showErrorMessages, bool sorted, EditorRow parentRow)
    {
        Vg_ = vg;
        ShowType_ = showType;
        ShowErrorMessages_ = showErrorMessages;
        ParentRow_ = parentRow;
        Dictionary_ = dictionary;
        Sorted_ = sorted;

        // The grid-wide layout is set only for a top-level view, so a nested view leaves the grid
        // it shares untouched.
        if (ParentRow_ == null) Setup();
        
        SetView(false);
    }

    public VGridControl Vg
    {
        get {return Vg_;}
    }

    public IDictionary Dictionary
    {
        get
        {
            // In sorted mode the stored dictionary is replaced by its sorted copy on every read,
            // so writes made through this property still land in the stored dictionary.
            if (Sorted) 
                return Dictionary_ = SortDictionary(Dictionary_);
            else
                return Dictionary_;
        }
    }

    public bool ShowErrorMessages
    {
        get {return ShowErrorMessages_;}
        set {ShowErrorMessages_ = value;}
    }

    public bool Sorted
    {
        get {return Sorted_;}
        set 
        {
            // Changing the mode discards this view's rows and rebuilds them in the new order.
            Sorted_ = value;
            if (ParentRow_ == null)
                Vg.Rows.Clear();
            else
                ParentRow_.ChildRows.Clear();
            SetView(false);
        }
    }

    private IDictionary SortDictionary(IDictionary dic)
    {
        // Keys are sorted with their default comparison, so they must be mutually comparable; the
        // ListDictionary then enumerates them in that order.
        ArrayList keys = new ArrayList(dic.Keys);
        keys.Sort();
        
        ListDictionary resDic = new ListDictionary();
        for (int i = 0; i < keys.Count; i++)
        {
            resDic.Add(keys[i], dic[keys[i]]);
        }
        
        return resDic;
        
    }
    
    
    private void Setup()
    {
        SetGrids();
    }

    protected void Subscribe()
    {
        Vg_.RowChanged += new RowChangedEventHandler(Vg_RowChanged);
    }

    public void UnSubscribe()
    {
        // Removing a new delegate works because delegates to the same method on the same target
        // compare equal; removing one that was never added does nothing.
        Vg_.RowChanged -= new RowChangedEventHandler(Vg_RowChanged);
    }


    private void SetGrids()
    {
        Vg_.LayoutStyle = LayoutViewStyle.SingleRecordView;
        Vg_.TreeButtonStyle = TreeButtonStyle.XP;
        Vg_.OptionsBehavior.ResizeRowHeaders = false;
    }

    

    public void SetView(bool refreshing)
    {
   
        // The handler is detached first so that values assigned to cells here are not written back
        // into the CValue objects.
        UnSubscribe();
        
        // BeginUpdate here and EndUpdate at the end batch the grid repaint for all rows.
        Vg.BeginUpdate();
        if (!refreshing)
        {
            if (ParentRow_ == null)
                Vg.Rows.Clear();
            else 
                ParentRow_.ChildRows.Clear();
        }

        CategoryRow catRow = null;
        
        
                
        // Goes through the Dictionary property, so in sorted mode the rows come out in key order.
        foreach (CValue value in Dictionary.Values)
        {
            // In nested mode catRow stays null and the parent row is used instead.
            if (ParentRow_ == null)
                catRow = GetCategoryRow(value.Categories, Vg);

            if (refreshing)
            {
                EditorRow row;
                if (ParentRow_ == null)
                {
                    // A refresh expects rows already built under the same names; if none is found,
                    // the assignment throws and is reported through CGui.Exception without
                    // stopping the loop.
                    row = catRow.ChildRows[value.Name] as EditorRow;
                }
                else
                {
                    row = ParentRow_.ChildRows[value.Name] as EditorRow;        
                }
                
                try
                {
                    // Enum values are shown by display name, matching the strings offered in the
                    // combo boxes.
                    if (value.Value is System.Enum)
                        row.Properties.Value = CReflectionFunctions.Instance.GetEnumDisplayName(value.Value as Enum);
                    else
                        row.Properties.Value = value.Value;

                }
                catch (Exception exception)
                {
                    CGui.Exception(exception);
                }

                continue;
            }
            else
            {
            
                EditorRow row = new EditorRow();
                row.Properties.Caption = value.NameToShow;
                
                // The name, not the caption, is the key used by refreshes and by Vg_RowChanged.
                row.Name = value.Name;
                try
                {
                    if (value.Value is System.Enum)
                        row.Properties.Value = CReflectionFunctions.Instance.GetEnumDisplayName(value.Value as Enum);
                    else
                        row.Properties.Value = value.Value;

                    // These checks run in order and each one overwrites RowEdit, so a combo box
                    // added further down replaces any type-based editor.
                    if (value.Type == typeof(DateTime))
                    {
                        RepositoryItemDateEdit item = new RepositoryItemDateEdit();
                        row.Properties.RowEdit = item;
                    }

                    if (value.Type == typeof(Color))
                    {
                        RepositoryItemColorEdit item = new RepositoryItemColorEdit();
                        row.Properties.RowEdit = item;
                    }

                    if (value.Type == typeof(TimeSpan))
                    {
                        RepositoryItemTimeEdit item = new RepositoryItemTimeEdit();
                        row.Properties.RowEdit = item;
                    }

                    // Percent-formatted doubles get a text editor that both displays and edits in
                    // that format.
                    if ((value.Type == typeof(double)) && (value.FormatString == DraroVel.Formats.CFormats.Instance.Percent))
                    {
                        RepositoryItemTextEdit item = new RepositoryItemTextEdit();
                        item.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                        item.DisplayFormat.FormatString = value.FormatString;
                        item.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                        item.EditFormat.FormatString = value.FormatString;
                        row.Properties.RowEdit = item;
                    }

                    // A browseable non-null value is handed, together with this row, to a new
                    // CPropertiesVgView, along with the value's own PropertiesInfo or, when it has
                    // none, property info created from its type.
                    if (value.IsBrowseable)
                    {
                        if (value.Value != null)
                        {
                            IPropertiesInfo obj2;
                            CMemberInfoCollection propertiesInfo;
                            if (value.Value is IPropertiesInfo)
                            {
                                obj2 = value.Value as IPropertiesInfo;
                                propertiesInfo = obj2.PropertiesInfo;
                            }
                            else
                            {
                                CMemberInfoMethods methods = new CMemberInfoMethods();
                                propertiesInfo = methods.CreatePropertiesInfo(value.Value.GetType());
                            }

                        
                            CPropertiesVgView propertiesVgView = new CPropertiesVgView(Vg, value.Value, propertiesInfo, ShowType_, row);
                        }
                    }
                    else
                    {
                        if ((value.PossibleValues.Collection != null) && (value.PossibleValues.Collection.Count > 0))
                        {
                            RepositoryItemComboBox item5 = new RepositoryItemComboBox();
                            // The user can only pick from the list, not type.
                            item5.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                            item5.PopupSizeable = true;

                            row.Properties.RowEdit = item5;

                            // The null entry comes first, ahead of the listed values.
                            if (value.PossibleValues.IsNullable)
                                item5.Items.Add(value.PossibleValues.NullString);

                            // The enum type stored in Tag lets Vg_RowChanged turn the chosen
                            // display name back into an enum value.
                            if (typeof(System.Enum).IsAssignableFrom(value.Type))
                                row.Tag = value.Type;
                            else
                                row.Tag = null;

                            foreach (object obj1 in value.PossibleValues.Collection)
                            {
                                if (obj1 is System.Enum)
                                    item5.Items.Add(CReflectionFunctions.Instance.GetEnumDisplayName(obj1 as Enum));
                                else
                                    item5.Items.Add(obj1);
                            }
                        }
                    }

                    if (value.AllowEditing)
                        row.Enabled = true;
                    else
                        row.Enabled = false;

                    if (value.FormatString != "")
                    {
                        row.Properties.Format.FormatType = DevExpress.Utils.FormatType.Custom;
                        row.Properties.Format.FormatString = value.FormatString;
                    }

                    // E.g. a double named Rate is captioned "Rate (Double)".
                    if (ShowType_)
                    {
                        row.Properties.Caption = value.NameToShow + " (" + value.Type.Name + ")";
                    }

                    if (ParentRow_ == null)
                        catRow.ChildRows.Add(row);
                    else
                        ParentRow_.ChildRows.Add(row);
                }
                catch (Exception exception)
                {
                    // A failing value is reported and its row is not added; the remaining values
                    // are still built.
                    CGui.Exception(exception);
                }
            }
        }
        Vg.EndUpdate();
        Subscribe();
    }

   
    
    /// <summary>
    /// Walks the category path from its last element to its first, going one level deeper each time
    /// and reusing or creating a category row at each level. E.g. {"Rates", "Main"} yields Main at
    /// the top level with Rates inside it, and the Rates row is returned. An empty path falls back
    /// to a top-level Misc category.
    /// </summary>
    private DevExpress.XtraVerticalGrid.Rows.CategoryRow GetCategoryRow(string[] categories, VGridControl vg)
    {
        CategoryRow row = null;
        VGridRows rows = vg.Rows;

        for (int i = categories.Length; i > 0; i--)
        {
            string categoryName = categories[i - 1];

            row = null;
            
            foreach (BaseRow rowBase in rows)
            {
                // Rows with XtraRowTypeID 0 are treated as category rows and cast to CategoryRow.
                if ((rowBase.XtraRowTypeID == 0) && (rowBase.Properties.Caption == categoryName))
                {
                    row = (CategoryRow) rowBase;
                    break;
                }    
            }

            if (row == null)
            {
                row = new CategoryRow(categoryName);
                row.Name = CPropertiesVgView.GetCategoryName(categoryName);
                if (!Sorted)
                    rows.Add(row);
                else
                {
                    // In sorted mode the new category goes before the first sibling category whose
                    // caption sorts at or after it.
                    rows.Insert(row, GetCategoryIndexIn(row.Properties.Caption, rows));
                }
            }

            rows = row.ChildRows;
        }

        if (row == null)
        {
            foreach (BaseRow rowBase in vg.Rows)
            {
                if ((rowBase.XtraRowTypeID == 0) && (rowBase.Properties.Caption == "Misc"))
                {
                    row = (CategoryRow) rowBase;
                    break;
                }    
            }
            
            if (row == null)
            {
                row = new CategoryRow("Misc");
                row.Name = CPropertiesVgView.GetCategoryName("Misc");
                if (!Sorted)
                    vg.Rows.Add(row);
                else
                {
                    vg.Rows.Insert(row, GetCategoryIndex(row.Properties.Caption));
                }
            }
        }
        
        return row;
    }

    /// <summary>
    /// Returns the grid index of the first top-level category row whose caption sorts at or after
    /// the name. Otherwise it returns the row count if any category row exists, or 0 if none does,
    /// e.g. "Misc" among "Alpha" and "Main" goes to the end.
    /// </summary>
    private int GetCategoryIndex(string categoryRowName)
    {
        int result = 0;

        foreach (BaseRow row in Vg_.Rows)
        {
            if (row.XtraRowTypeID == 0)
            {
                if (categoryRowName.CompareTo(row.Properties.Caption) <= 0)
                    return row.Index;

                result = Vg_.Rows.Count;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the position in the given collection of the first category row whose caption sorts
    /// at or after the given name, or the collection's count if none does.
    /// </summary>
    private int GetCategoryIndexIn(string categoryRowName, VGridRows rows)
    {
        int index = 0;
        foreach (BaseRow row in rows)
        {
            // The index counts every row, category or not, so it is a position in this collection.
            if ((row.XtraRowTypeID == 0) && (categoryRowName.CompareTo(row.Properties.Caption) <= 0))
                return index;
            index++;
        }

        return rows.Count;
    }

    private void Vg_RowChanged(object sender, RowChangedEventArgs e)
    {
        // Nested views react only to direct children of their parent row. Top-level views react
        // only to rows with no parent or whose parent is exactly a CategoryRow, which keeps edits
        // of nested child rows out of the outer view.
        if (e.Row.ParentRow != null)
        {
            if (ParentRow_ != null)
            {
                if (e.Row.ParentRow != ParentRow_)
                    return;
            }
            else
            {
                if (e.Row.ParentRow.GetType() != typeof(CategoryRow))
                    return;
            }
        }

        // Only value changes are written back; other row changes are ignored.
        if (e.ChangeType == RowChangeTypeEnum.Value)
        {
            // The lookup uses the stored dictionary directly, without sorting it again.
            CValue neededValue = Dictionary_[e.Row.Name] as CValue;
            if (neededValue != null)
            {
                try
                {
                    // A CNullString cell value stores null; a null cell value makes GetType throw,
                    // which ends in the catch below.
                    if (e.Properties.Value.GetType() == typeof (CNullString)
                        )
                    {
                        neededValue.Value = null;
                    }
                    else if (e.Row.Tag != null)
                    {
                        // Tag is set only on enum combo rows, so this converts the chosen display
                        // string back to the enum.
                        neededValue.Value = CReflectionFunctions.Instance.FromStringToEnum(e.Row.Tag as Type,
                                                                                 e.Properties.Value as string);
                    }
                    else if (neededValue.Type == typeof (TimeSpan))
                    {
                        // The time editor yields a DateTime; only hours, minutes and seconds are
                        // kept, e.g. 14:30:05 on any date becomes a TimeSpan of 14:30:05.
                        DateTime date = (DateTime) (e.Properties.Value);
                        TimeSpan time = new TimeSpan(date.Hour, date.Minute, date.Second);
                        neededValue.Value = time;
                    }
                    else if (neededValue.FormatString == DraroVel.Formats.CFormats.Instance.Percent)
                    {
                        neededValue.Value = DraroVel.Formats.CFormats.Instance.PercentToDouble(e.Properties.Value);
                    }
                    else
                    {
                        neededValue.Value = e.Properties.Value;
                    }

                }
                catch (Exception exception)
                {
                    CGui.Exception(exception);
                    if (ShowErrorMessages_)
                        CGui.MessageBox(null, exception, "You have entered an incorrect value.", true);

                    // After the error is reported, the cell is reset to the value still stored in
                    // the CValue, undoing the rejected edit.
                    if (neededValue.Value != null)
                        e.Properties.Value = neededValue.Value;
                    else
                        e.Properties.Value = null;

                }
            }
        }
    }

    #region  IDisposable Members

    public void Dispose()
    {
        // Only detaches the handler; the rows stay in the grid.
        UnSubscribe();
    }

    #endregion
}
}
