/*
 * Shows a set of parameter descriptions in a vertical grid by turning each one into an empty,
 * editable CValue and handing the resulting dictionary to a CValuesVgView. A full rebuild replaces
 * that inner view. A refresh instead writes fresh values into the inner view's existing dictionary
 * and updates its rows in place.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DraroVel;

using BaseClasses;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Events;


namespace Settings
{
public class CParametersVgView : IDisposable
{
    private CValuesVgView ValuesVgView_;
    private VGridControl ParametersVg_;
    private CMemberInfoCollection ParametersInfo_;
    private bool ShowType_ = false;

    public CParametersVgView(VGridControl parametersVg, CMemberInfoCollection parametersInfo, bool showType)
    {
        ParametersVg_ = parametersVg;
        ParametersInfo_ = parametersInfo;
        ShowType_ = showType;

        
        
        
        // Builds the inner view immediately, so ValuesVgView is set from construction on.
        SetView(false);
        
    }

    public VGridControl ParametersVg
    {
        get {return ParametersVg_;}
    }

    public CMemberInfoCollection ParametersInfo
    {
        get {return ParametersInfo_;}
        set {
            ParametersInfo_ = value;
            SetView(false);

        }
    }

    public CValuesVgView ValuesVgView
    {
        get {return ValuesVgView_;}
    }

    public void SetView(bool refreshing)
    {
        CValue value;
        IDictionary dictionary = new Hashtable();
        foreach (CParameterInfo _info in ParametersInfo_.Collection)
        {
            // Each entry starts with a null value, no format and editing allowed; names must be
            // unique, since Hashtable.Add throws on a duplicate key.
            value = new CValue(_info.Name, _info.NameToShow, _info.Categories, _info.Description, null, _info.Type, "", true);
            if (refreshing)
                ValuesVgView_.Dictionary[value.Name] = value;
            else
                dictionary.Add(value.Name, value);
        }

        if (!refreshing)
        {
            // The old view is detached from RowChanged before it is replaced, so only the new view
            // writes edits back.
            if (ValuesVgView_ != null)
                ValuesVgView_.UnSubscribe();

            ValuesVgView_ = new CValuesVgView(ParametersVg_, ShowType_, dictionary, false);
        }
        else
        {
            ValuesVgView_.SetView(true);
        }
    }
    
    #region  IDisposable Members

        public void Dispose()
        {
            if (ValuesVgView_ != null)
                ValuesVgView_.Dispose();
        }

    #endregion
}
}
