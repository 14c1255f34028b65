/*
 * Implements CStatusBar on a DevExpress BarManager as a bottom-docked bar with a fixed-width
 * caption, a stretching read-only text field and a small progress bar. Setup builds the bar,
 * registers the four dock controls and puts the items on it. SetViewImplementor copies Text,
 * ProgressBarVisible and PercentComplete into those items. Create and Remove attach the manager
 * and dock controls to a form and take them off again. Both the constructor and the BarManager
 * setter run Setup and then SetView.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

namespace DraroVel
{
	public class CStatusBarDevExpress : CStatusBar
    {
        private DevExpress.XtraBars.BarManager BarManager_;
        private DevExpress.XtraBars.Bar Bar_;
        public CStatusBarDevExpress(DevExpress.XtraBars.BarManager manager)
            : this(manager, "")
        {
        }

        /// <summary>
        /// The four dock controls are created once per instance and reused by every Setup, Create
        /// and Remove call.
        /// </summary>
        DevExpress.XtraBars.BarDockControl barDockControlTop = new BarDockControl();

        DevExpress.XtraBars.BarDockControl barDockControlBottom = new BarDockControl();

        DevExpress.XtraBars.BarDockControl barDockControlLeft = new BarDockControl();

        DevExpress.XtraBars.BarDockControl barDockControlRight = new BarDockControl();

        DevExpress.XtraBars.BarStaticItem BarStaticItem_ = new DevExpress.XtraBars.BarStaticItem();
        DevExpress.XtraBars.BarEditItem BarEditItem_ = new DevExpress.XtraBars.BarEditItem();
        DevExpress.XtraBars.BarEditItem BarTextEditItem_ = new DevExpress.XtraBars.BarEditItem();
        DevExpress.XtraEditors.Repository.RepositoryItemProgressBar RepositoryItemProgressBar_ = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit RepositoryItemTextEdit_ = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();

        /// <summary>
        /// Field initializers run before this body, so the items and repository editors already
        /// exist when Setup adds them to the bar.
        /// </summary>
        public CStatusBarDevExpress(DevExpress.XtraBars.BarManager manager, string text)
        {
            BarManager_ = manager;
            Text = text;
            Setup();
            SetView();
        }

        public DevExpress.XtraBars.BarManager BarManager
        {
            get { return BarManager_; }
            set
            {
                // Setup dereferences the manager at once, so null is rejected here before any
                // state changes.
                if (value == null) throw new System.ArgumentNullException();
                BarManager_ = value;
                Setup();
                SetView();
            }
        }

        private void Setup()
        {
            // A new Bar is made on each call, while the items added below are the same instances
            // every time.
            Bar_ = new DevExpress.XtraBars.Bar();

            // BeginInit/EndInit bracket all manager changes so they are applied together when
            // EndInit runs.
            BarManager_.BeginInit();

            BarManager_.DockControls.Add(barDockControlTop);
            BarManager_.DockControls.Add(barDockControlBottom);
            BarManager_.DockControls.Add(barDockControlLeft);
            BarManager_.DockControls.Add(barDockControlRight);

            BarManager_.Bars.Add(Bar_);

            BarManager_.StatusBar = Bar_;

            Bar_.CanDockStyle = BarCanDockStyle.Bottom;
            Bar_.DockCol = 0;
            Bar_.DockRow = 0;
            Bar_.DockStyle = BarDockStyle.Bottom;
            Bar_.OptionsBar.AllowQuickCustomization = false;
            Bar_.OptionsBar.DrawDragBorder = false;
            Bar_.OptionsBar.DrawSizeGrip = true;
            Bar_.OptionsBar.RotateWhenVertical = false;
            Bar_.OptionsBar.UseWholeRow = true;
            
            // Fixed 200-pixel caption cell; AutoSize None keeps long captions from resizing it.
            Bar_.AddItem(BarStaticItem_);
            BarStaticItem_.Width = 200;
            BarStaticItem_.AutoSize = BarStaticItemSize.None;
            BarStaticItem_.Border = DevExpress.XtraEditors.Controls.BorderStyles.Default;

            Bar_.AddItem(BarTextEditItem_);
            // AutoFillWidth lets this field take the width left over by the other items;
            // CanOpenEdit false keeps it from opening an editor.
            BarTextEditItem_.AutoFillWidth = true;
            BarTextEditItem_.CanOpenEdit = false;
            BarTextEditItem_.Edit = RepositoryItemTextEdit_;
	        RepositoryItemTextEdit_.Appearance.BackColor = Color.Transparent;
	        RepositoryItemTextEdit_.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;

            // 75-pixel progress cell, shown or hidden by SetViewImplementor.
            Bar_.AddItem(BarEditItem_);
            BarEditItem_.CanOpenEdit = false;
            BarEditItem_.Edit = RepositoryItemProgressBar_;
            BarEditItem_.Width = 75;
            RepositoryItemProgressBar_.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;

            BarManager_.EndInit();
        }

        /// <summary>
        /// Reached through the base SetView. The progress value is written from PercentComplete
        /// even while the bar is hidden, so it is current when it is shown again.
        /// </summary>
        protected override void SetViewImplementor()
        {
            BarStaticItem_.Caption = Text;
            BarStaticItem_.RightIndent = 3;
            BarStaticItem_.TextAlignment = System.Drawing.StringAlignment.Near;
            if (ProgressBarVisible) BarEditItem_.Visibility = BarItemVisibility.Always;
            else BarEditItem_.Visibility = BarItemVisibility.Never;
            BarEditItem_.EditValue = PercentComplete;
        }

        /// <summary>
        /// Binds the manager to the form and adds the dock controls to its Controls inside one
        /// BeginInit/EndInit; Remove undoes the same steps and sets Form to null.
        /// </summary>
        public override void Create(Form form)
        {
            BarManager_.BeginInit();
            BarManager.Form = form;
	        form.Controls.Add(barDockControlBottom);
	        form.Controls.Add(barDockControlTop);
	        form.Controls.Add(barDockControlLeft);
	        form.Controls.Add(barDockControlRight);
            BarManager_.EndInit();
        }

        public override void Remove(Form form)
        {
            BarManager_.BeginInit();
            BarManager.Form =null;
	        form.Controls.Remove(barDockControlBottom);
	        form.Controls.Remove(barDockControlTop);
	        form.Controls.Remove(barDockControlLeft);
	        form.Controls.Remove(barDockControlRight);
            BarManager_.EndInit();
        }
    }


}
