/*
 * Binds four caller-supplied controls (an address text box, a status label and two buttons) to an
 * IHasExcelLink object so the user can pick or type an Excel range and read values through it. The
 * constructor and the Object setter attach handlers to the controls, to the static CExcelHelper
 * found and died events and to the object's connection-change event. Every one of those events
 * except the read button ends in SetView, which refreshes the address text, the status text and
 * colour, and the button states from the object's link. Dispose detaches the handlers, which
 * matters because the static helper events otherwise keep a reference to this view.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;

using DraroVel;

namespace ExcelLink
{
	/// <summary>
	/// View class for view to connect to Excel 
	/// </summary>
	public class CExcelConnectorView
	{
		private IHasExcelLink Object_;
		private System.Windows.Forms.TextBox txtExcelLinkAddress_ = new TextBox();
		private System.Windows.Forms.Label lblExcelLinkConnectionStatus_ = new Label();
		private DevExpress.XtraEditors.SimpleButton btnExcelLinkSelectRange_ = new SimpleButton();
		private DevExpress.XtraEditors.SimpleButton btnReadExcelLinks_ = new SimpleButton();

		/// <summary>
		/// variable to check the if it was already dispose.
		/// </summary>
		private bool disposed = false;
   
		public CExcelConnectorView(System.Windows.Forms.TextBox txtExcelLinkAddress,
			System.Windows.Forms.Label lblExcelLinkConnectionStatus,
			DevExpress.XtraEditors.SimpleButton btnExcelLinkSelectRange,
			DevExpress.XtraEditors.SimpleButton btnReadExcelLinks)
		{
			txtExcelLinkAddress_= txtExcelLinkAddress;
			lblExcelLinkConnectionStatus_= lblExcelLinkConnectionStatus;
			btnExcelLinkSelectRange_= btnExcelLinkSelectRange;
			btnReadExcelLinks_= btnReadExcelLinks;

			// At construction Object is still null, so only the control and helper handlers are
			// attached here; the object's own event is attached later by the Object setter.
			Subscribe();
		}

		public IHasExcelLink Object
		{
			get
			{
				return Object_;
			} 
			set
			{
				// UnSubscribe runs while Object_ still holds the old object, so that object's
				// handler is removed before the new one is stored; without it each assignment
				// would add another copy of every handler and SetView would run several times per
				// event.
				UnSubscribe();
				Object_= value;
				Subscribe();
			}
		}

        

        #region property

		public System.Windows.Forms.TextBox txtExcelLinkAddress
		{
			get { return txtExcelLinkAddress_; }
		}

		public System.Windows.Forms.Label lblExcelLinkConnectionStatus
		{
			get { return lblExcelLinkConnectionStatus_ ; }
		}

		public DevExpress.XtraEditors.SimpleButton btnExcelLinkSelectRange
		{
			get { return btnExcelLinkSelectRange_; }
		}

		public DevExpress.XtraEditors.SimpleButton btnReadExcelLinks
		{
			get { return btnReadExcelLinks_; }
		}

        #endregion property

        #region public method
		/// <summary>
		/// Object must be set before this runs, since Object.ExcelLink is read without a null
		/// check.
		/// </summary>
		public void SetView()
		{
			CExcelLink theLink= Object.ExcelLink;
			string sRange= theLink == null ? "" : theLink.AddressForRange;
			txtExcelLinkAddress.Text= sRange;
			string sDescription= "";
			bool bCanReadLinks= CanReadExcelLinks(Object, ref sDescription);
			lblExcelLinkConnectionStatus.Text= sDescription;
			lblExcelLinkConnectionStatus.ForeColor= bCanReadLinks  ?  Color.Green  :  Color.Red;
			// Range selection needs only a running Excel, while reading needs a link that is
			// present and connected.
			btnExcelLinkSelectRange.Enabled= CExcelHelper.Application != null;
			btnReadExcelLinks.Enabled= theLink != null && theLink.IsConnected;
		}

		/// <summary>
		/// The checks run in order: Excel closed, no link, link not connected, and only then the
		/// object's own check on the link's value. For example, with a connected link whose value
		/// the object accepts without writing a message, the result is true and the description
		/// becomes "Connected.".
		/// </summary>
		public static bool CanReadExcelLinks(IHasExcelLink obj, ref string description)
		{
			description= "";
			CExcelLink theLink= obj.ExcelLink;
			if (CExcelHelper.Application == null)
				description= "Excel is closed.";
			else if (theLink == null)
				description= "No Excel range selected.";
			else if (! theLink.IsConnected)
				description= "Cannot connect to Excel cells.";
			else
				obj.CanReadExcelLinks(theLink.ValueObject, ref description);
			// Success is judged from the message alone: the object's check signals a problem only
			// by writing a non-empty description.
			bool bCanRead= description == "";
			if (description == "")
				description= "Connected.";
			return bCanRead;
		}
        #endregion

        #region protected method
        protected void Subscribe()
		{
			txtExcelLinkAddress_.Validated+=
				new EventHandler(txtExcelLinkAddress_Validated);

			btnExcelLinkSelectRange.Click+=
				new EventHandler(btnExcelLinkSelectRange_Click);
			
			btnReadExcelLinks.Click+=
				new EventHandler(btnReadExcelLinks_Click);

			CExcelHelper.ExcelFound+=
				new CExcelHelper.ExcelFoundHandler(CExcelHelper_ExcelFound);
			
			CExcelHelper.ExcelDied+=
				new CExcelHelper.ExcelDiedHandler(CExcelHelper_ExcelDied);

			if ( Object != null  )
				Object.ExcelConnectionChanged+= 
					new EventHandler(Object_ExcelConnectionChanged);		
		}

		protected void UnSubscribe()
		{
			txtExcelLinkAddress_.Validated-=
				new EventHandler(txtExcelLinkAddress_Validated);

			btnExcelLinkSelectRange.Click-=
				new EventHandler(btnExcelLinkSelectRange_Click);
			
			btnReadExcelLinks.Click-=
				new EventHandler(btnReadExcelLinks_Click);

			CExcelHelper.ExcelFound-=
				new CExcelHelper.ExcelFoundHandler(CExcelHelper_ExcelFound);
			
			CExcelHelper.ExcelDied-=
				new CExcelHelper.ExcelDiedHandler(CExcelHelper_ExcelDied);

			// Removing with a newly created delegate works because delegates compare equal when
			// their target and method match.
			if ( Object != null  )
				Object.ExcelConnectionChanged-= 
					new EventHandler(Object_ExcelConnectionChanged);
		}
        #endregion

        #region event

		private void btnExcelLinkSelectRange_Click(object sender, EventArgs e)
		{
			if (CExcelHelper.Application != null)
			{
				// A fresh link allowing range selection goes to the dialog; the object's link is
				// replaced only when the dialog returns OK.
				CExcelLink aLink= new CExcelLink();
				aLink.AllowRangeSelection= true;
				frmExcelLink f= new frmExcelLink(aLink);
				CGui.WaitPlus(true);
				if (CGui.ShowDialog(f) == DialogResult.OK)
				{
					Object.ExcelLink= f.ExcelLink;
					SetView();
				}
				// WaitMinus also runs after a cancelled dialog, balancing the earlier WaitPlus.
				CGui.WaitMinus();
			}
		}

		private void txtExcelLinkAddress_Validated(object sender, EventArgs e)
		{
			string sRange= txtExcelLinkAddress.Text;
			// An empty box clears the link. Otherwise any exception from Connect is discarded and
			// the link is stored anyway, so SetView then shows its connection state.
			if (sRange == "")
				Object.ExcelLink= null;
			else
			{
				CExcelLink aLink= new CExcelLink(sRange, false);
				try {aLink.Connect();}
				catch {}
				Object.ExcelLink= aLink;
			}

			SetView();
		}

		private void btnReadExcelLinks_Click(object sender, EventArgs e)
		{
			Object.ReadExcelLinks();
		}

		private void CExcelHelper_ExcelFound()
		{
			SetView();
		}

		private void CExcelHelper_ExcelDied()
		{
			SetView();
		}
		
		private void Object_ExcelConnectionChanged(object sender, EventArgs e)
		{
			SetView();
		}

        #endregion

        /// <summary>
        /// public implementation of Dispose pattern callable by consumers. 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

         /// <summary>
         /// implementation of Dispose pattern. 
         /// </summary>        
        public virtual void Dispose(bool disposing)
        {
            // From the finalizer disposing is false and nothing is detached; disposed is set in
            // every case, so a later call does nothing.
            if(!disposed)
            {
                if (disposing) 
                {
                    UnSubscribe();
                }
            }
            disposed = true;         
        }
            
        /// <summary>
        /// This destructor will run only if the Dispose method does not get called by the user.
        /// </summary>
        ~CExcelConnectorView()      
        {
                Dispose(false);
        }
   }
}
