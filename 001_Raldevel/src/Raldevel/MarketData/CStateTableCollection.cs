/*
 * Shows objects in a flex grid together with a state, wrapping each object in a CStateObject and
 * adding a Status column for that state. Creating a row with a state other than None turns on
 * grouping by Status. Drawing a row copies property values into the grid, writes "n. a." for
 * double properties that are NaN, and shows the Status column once a real state appears. RedrawAll
 * hides the column and clears the grouping before the base redraw.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

using DraroVel;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1FlexGrid.Classic;

using DraroVel.Table;

using BaseClasses;

namespace Raldevel.MarketData
{
    public class CStateTableCollection : CDynamicTableCollection
    {
        /// <summary>
        /// Name of the extra grid column that shows each row's state, also used as the grouping
        /// column.
        /// </summary>
        public const string STATUS = "Status";

        public CStateTableCollection(C1FlexGrid flexGrid, CTableMap tableMap)
            : base(flexGrid, tableMap)
        { }

        public CStateTableCollection(C1FlexGrid flexGrid, IPropertiesInfo info)
            : base(flexGrid, info)
        { }

        /// <summary>
        /// Objects not yet wrapped get the None state; an existing CStateObject is used as it is.
        /// </summary>
        public override CRow CreateRow(object obj)
        {
            CStateObject stateObject;
            if (obj is CStateObject)
                stateObject = (CStateObject)obj;
            else
                stateObject = new CStateObject(obj);
            CRow row = null;
            row = new CRow();
            row.Object = stateObject;
            row.Table = this;
            return row;
        }

        protected override CRow CreateRow(object obj, enmStates state)
        {
            CStateObject stateObject;
            if (obj is CStateObject)
                stateObject = (CStateObject)obj;
            else
                stateObject = new CStateObject(obj, state);

            // When obj is already a CStateObject its own State wins and the state argument is
            // ignored. Grouping by Status is switched on by the first row with a real state and
            // stays on until RedrawAll resets it.
            if (stateObject.State != enmStates.None && !UseCustomHierarchy)
            { // set custom hierarchy
                this.HierarchyColumns = new string[] { STATUS };
                this.UseCustomHierarchy = true;
            }
            return CreateRow(stateObject);
        }

        protected override void SetGrid()
        {
            base.SetGrid();
            // Added after the base grid is built; with ExtendLastCol off the last column is not
            // stretched to fill the grid width.
            Grid.AddColumn(STATUS, STATUS, typeof(string), "", false);
            Fg.ExtendLastCol = false;
        }

        #region IRowContainer Members

        /// <summary>
        /// Accepts only rows whose object is a CStateObject; anything else throws
        /// InvalidOperationException.
        /// </summary>
        public override void RedrawRow(CRow row, object obj)
        {
            if (obj is CStateObject)
            {
                CStateObject stateObject = (CStateObject)obj;
                CTableMap tableMap = this.TableMapDefault;
                if (tableMap != null)
                {
                    // The table map writes the values; the loop below only overwrites double
                    // columns whose value is NaN with "n. a.".
                    tableMap.WriteRow(row.GridRow, stateObject.Object);
                    // checking on normal double
                    Type t = stateObject.Object.GetType();
                    foreach (string colName in Grid.ColumnsNames)
                    {
                        try
                        {
                            PropertyInfo p = t.GetProperty(colName);
                            if (p != null)
                            {
                                if (p.PropertyType == typeof(double))
                                {
                                    object val = p.GetValue(stateObject.Object, null);
                                    // double.NaN.Equals(val) is true for a boxed NaN, unlike ==,
                                    // which is false for NaN.
                                    if (val == null || double.NaN.Equals(val))
                                        row[colName] = "n. a.";
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // A failing column is reported and the loop moves on to the next
                            // column.
                            CGui.Exception(exc);
                        }
                    }
                    
                
                }
                else
                {
                    // Without a map, each column whose name matches a public property is filled by
                    // reflection; columns with no such property, such as Status, are left for the
                    // code after the loop.
                    Type t = stateObject.Object.GetType();
                    foreach (string colName in Grid.ColumnsNames)
                    {
                        try
                        {
                            PropertyInfo p = t.GetProperty(colName);
                            if (p != null)
                            {
                                object val = p.GetValue(stateObject.Object, null);
                                if (p.PropertyType == typeof(double))
                                {
                                    if (val == null || double.NaN.Equals(val))
                                        val = "n. a.";
                                }
                                row[colName] = val;
                            }
                        }
                        catch (Exception exc)
                        {
                            CGui.Exception(exc);
                        }
                    }
                }
                // The state text goes in after the object's values, so it is never overwritten by
                // the loops above.
                row[STATUS] = stateObject.ToString();
                // The Status column is made visible by the first drawn row with a real state;
                // RedrawAll hides it again.
                if (stateObject.State != enmStates.None && !Fg.Cols[STATUS].Visible)
                    Fg.Cols[STATUS].Visible = true;
            }
            else
                throw new InvalidOperationException();
        }

        #endregion
        #region CStateObject

        /// <summary>
        /// Pairs a displayed object with its state; both are fixed at construction and a null
        /// object is rejected.
        /// </summary>
        public class CStateObject
        {
            object Object_;
            enmStates State_;

            public CStateObject(object obj, enmStates state)
            {
                if (obj == null)
                    throw new ArgumentNullException("obj");
                Object_ = obj;
                State_ = state;
            }
            public CStateObject(object obj)
                : this(obj, enmStates.None)
            { }

            #region Dependencies
            public object Object
            {
                get
                {
                    return Object_;
                }
            }
            public enmStates State
            {
                get
                {
                    return State_;
                }
            }
            #endregion

            #region Overriden
            public override string ToString()
            {
                // None shows as "Queried"; any other state shows its enum name.
                return State_ == enmStates.None ? "Queried" : State_.ToString();
            }
            #endregion
        }
        #endregion

        #region ICommonGrid Member

        /// <summary>
        /// Column visibility and grouping are reset before base.RedrawAll, so they come back only
        /// when rows with a real state are created or redrawn again.
        /// </summary>
        public override void RedrawAll()
        {
            Fg.Cols[STATUS].Visible = false;
            this.UseCustomHierarchy = false;
            this.HierarchyColumns = null;
            base.RedrawAll();
        }

        #endregion
    }

}
