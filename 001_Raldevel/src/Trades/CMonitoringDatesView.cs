/*
 * Binds a path-dependent option trade to a form's monitoring date controls. Setup registers the
 * checkbox, two date fields and a frequency field, and builds a grid view of the trade's
 * monitoring dates. Edits in a control are written to the matching trade property and the whole
 * view is redrawn. Grid edits and view changes sort the custom dates and redraw through the form
 * helper. The flag UseStandardMonitoringDates switches editing between the three standard fields
 * and the grid.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors;

using DbCollection;
using DbObjects;
using ImportMarketData;
using Raldevel;
using Settings;
using Raldevel.MarketData;
using Raldevel.Trades;
using DraroVel;
using DraroVel.Table;
using WebCab.Libraries.Functions.Vba;

namespace Trades
{
	public class CMonitoringDatesView
	{
    #region Members
    private CTradePathDependentOption Trade_;
    private CCollectionViewXpo View_;
    private CDraroVel DraroVel_;
    private CFormHelper Helper_;
    private bool IsReadOnly_ = false;
    #endregion

    #region Construction
    public CMonitoringDatesView(CFormHelper helper
      , CheckEdit chkUseStandardMonitoringDates
      , DateEdit txtFirstMonitoringDate
      , DateEdit txtLastMonitoringDate
      , TextEdit txtMonitoringFrequency
      , C1FlexGrid fgMonitotingDates)
		{
      Helper_ = helper;
      Setup(chkUseStandardMonitoringDates, txtFirstMonitoringDate, txtLastMonitoringDate, txtMonitoringFrequency, fgMonitotingDates);
		}

    private void Setup(CheckEdit chkUseStandardMonitoringDates
      , DateEdit txtFirstMonitoringDate
      , DateEdit txtLastMonitoringDate
      , TextEdit txtMonitoringFrequency
      , C1FlexGrid fgMonitotingDates)
    {
      DraroVel_ = new CDraroVel();
      // Each control is keyed by its trade property enum. SetObject later turns that key into the
      // property name to write.
      DraroVel_.Add(CTradePathDependentOption.enmTradePathDependentOptionProperties.UseStandardMonitoringDates, new CZCheckBox(chkUseStandardMonitoringDates));
      DraroVel_.Add(CTradePathDependentOption.enmTradePathDependentOptionProperties.FirstMonitoringDate
        , new CZFieldDate(txtFirstMonitoringDate, DateTime.Today, false));
      DraroVel_.Add(CTradePathDependentOption.enmTradePathDependentOptionProperties.LastMonitoringDate
        , new CZFieldDate(txtLastMonitoringDate, DateTime.Today, false));
      CZFieldNumber field = new CZFieldNumber(txtMonitoringFrequency);
      // The frequency is shown with no decimals.
      field.FormatFormatted.FormatString = "0";
      DraroVel_.Add(CTradePathDependentOption.enmTradePathDependentOptionProperties.MonitoringFrequency, field);
      DraroVel_.Changed += new CDraroVel.ChangedEventHandler(DraroVel_Changed);

      CTableCollection table = CTableFactoryPl.Instance.CreateTable(fgMonitotingDates, CXpoDateTime.TablePropertiesInfo);
      // The view starts with an empty list. SetView later replaces it with the trade's monitoring
      // dates, and UseSaveInUpdate is off, so edits stay on the in-memory objects.
      View_ = new CCollectionViewXpo(new ArrayList(), table);
      View_.ObjectType = typeof(CXpoDateTime);
      View_.UseSaveInUpdate = false;
      View_.Changed += new EventHandler(View_Changed);
      fgMonitotingDates.AfterEdit += new RowColEventHandler(fgMonitotingDates_AfterEdit);
    }
    #endregion

    #region Properties
    public CTradePathDependentOption Trade
    {
      get
      {
        return Trade_;
      }
      // Assigning a trade redraws the view at once, so it must not be null.
      set
      {
        Trade_ = value;
        SetView();
      }
    }

    public CDraroVel DraroVel
    {
      get
      {
        return DraroVel_;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return IsReadOnly_;
      }
      // SetView reads members of Trade, so a trade must be assigned before this setter is used.
      set
      {
        IsReadOnly_ = value;
        SetView();
      }
    }
    #endregion

    #region Methods
    private void SetObject(object key)
    {
      string propertyName = DraroVel_.GetPropertyName(key);
      object propertyValue = DraroVel_.GetControlValue(key);
      // The property is set by name through reflection, so the key's property name must exist on
      // the trade.
      BaseClasses.Functions.SetPropertyValue(propertyName, Trade, propertyValue);
    }

    public void SetView()
    {
      // The standard fields are enabled only when standard dates are used and the view is
      // editable, and the grid, its context menu and its properties only when they are not. The
      // checkbox depends only on IsReadOnly.
      DraroVel_.SetView((object)Trade);
      ((CZCheckBox)DraroVel_.Dictionary[CTradePathDependentOption.enmTradePathDependentOptionProperties.UseStandardMonitoringDates]).Control.Enabled = !IsReadOnly;
      ((CZField)DraroVel_.Dictionary[CTradePathDependentOption.enmTradePathDependentOptionProperties.FirstMonitoringDate]).Control.Enabled = Trade.UseStandardMonitoringDates && !IsReadOnly;
      ((CZField)DraroVel_.Dictionary[CTradePathDependentOption.enmTradePathDependentOptionProperties.LastMonitoringDate]).Control.Enabled = Trade.UseStandardMonitoringDates && !IsReadOnly;
      ((CZField)DraroVel_.Dictionary[CTradePathDependentOption.enmTradePathDependentOptionProperties.MonitoringFrequency]).Control.Enabled = Trade.UseStandardMonitoringDates && !IsReadOnly;
      View_.Table.Fg.AllowEditing = !Trade.UseStandardMonitoringDates && !IsReadOnly;
      View_.UseContextMenu = !Trade.UseStandardMonitoringDates && !IsReadOnly;
      View_.UseProperties = !Trade.UseStandardMonitoringDates && !IsReadOnly;
      View_.List = Trade.MonitoringDates;
      View_.SetView();
    }
    #endregion

    #region Event handling
    private void DraroVel_Changed(CZControl zControl, object key)
    {
      // A failed write is reported to the user instead of passed on, and the view is redrawn in
      // either case, so the controls show the trade's actual values again.
      try
      {
        SetObject(key);
      }
      catch (Exception ex)
      {
        CGui.Exception(ex);
      }
      SetView();
    }

    private void fgMonitotingDates_AfterEdit(object sender, RowColEventArgs e)
    {
      Helper_.ExecuteMethod(new System.Threading.ThreadStart(AfterUpdate));
    }

    private void View_Changed(object sender, EventArgs e)
    {
      Helper_.ExecuteMethod(new System.Threading.ThreadStart(AfterUpdate));
    }

    private void AfterUpdate()
    {
      // The custom dates are kept in sorted order after each edit and redrawn from the trade.
      Trade.CustomMonitoringDates.Sort();
      SetView();
    }
    #endregion
  }
}
