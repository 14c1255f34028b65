/*
 * A single shared instance that does two things. It gets the field rights for a trade from the
 * type info the trades manager keeps for that trade's type. It also builds a table form, titled
 * "Fields Availability", that shows a given set of rights against given property descriptions.
 */
using System.Windows.Forms;
using Settings;
using DraroVel;
using DraroVel.Table;

namespace Raldevel.Trades
{
    public class CTradesPropertiesRights
    {
        /// <summary>
        /// Created on the first read of Instance. Every later read returns the same object.
        /// </summary>
        private static CTradesPropertiesRights Instance_;
        private CTradesPropertiesRights()
        {
        }
        public static CTradesPropertiesRights Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CTradesPropertiesRights();
                return Instance_;
            }
        }
        public CPropertiesRights GetPropertiesRights(CTrade trade)
        {
            // The rights come from the trade's own type info, so each trade type can supply
            // different rights.
            CTradeTypeInfo typeMgr = CTradesManager.Instance.GetTypeInfo(trade);
            CPropertiesRights rights = typeMgr.GetPropertiesRights(trade);
            return rights;
        }
        /// <summary>
        /// Returns the form without showing it. The caller decides how to display it.
        /// </summary>
        public Form CreateTablePropertieRightsForm(CPropertiesRights rights, CPropertyInfoCollection propertiesInfo)
        {
            CTablePropertiesRights tableRights = new CTablePropertiesRights(null);
            tableRights.PropertiesRights = rights;
            tableRights.PropertiesInfo = propertiesInfo;
            DraroVel.Table.frmTable frm = new DraroVel.Table.frmTable(tableRights);
            frm.Text = "Fields Availability";
            return frm;
        }
    }
}
