/*
 * A status bar that copies the base class's text and progress state onto a CStatusBarControl, and
 * adds that control to or removes it from a form. Each constructor stores the control before
 * calling SetView, because SetViewImplementor reads it.
 */
using System;
using System.Windows.Forms;

namespace DraroVel
{
    public class CStatusBarPanel : CStatusBar
    {
        private CStatusBarControl StatusBarControl_;

        public CStatusBarPanel(CStatusBarControl statusBarControl, string text)
        {
            StatusBarControl_ = statusBarControl;
            Text = text;
            SetView();
        }

        /// <summary>
        /// Starts with empty text.
        /// </summary>
        public CStatusBarPanel(CStatusBarControl statusBarControl)
            :this(statusBarControl, "")
        {
        }

        public CStatusBarControl StatusBarControl 
        {
            get { return StatusBarControl_; }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException();
                StatusBarControl_ = value;
                SetView();
            }
        }

        /// <summary>
        /// Docks the progress bar on the right, then pushes Text, ProgressBarVisible and
        /// PercentComplete onto the control; nothing is read back from it.
        /// </summary>
        protected override void SetViewImplementor()
        {
            StatusBarControl.ProgressBarDock = DockStyle.Right;
            StatusBarControl.Text = Text;
            StatusBarControl.ProgressBarVisible = ProgressBarVisible;
            StatusBarControl.ProgressBarPosition = PercentComplete;
        }

        public override void Create(Form form)
        {
            form.Controls.Add(StatusBarControl);
        }

        public override void Remove(Form form)
        {
            form.Controls.Remove(StatusBarControl);
        }
    }
}
