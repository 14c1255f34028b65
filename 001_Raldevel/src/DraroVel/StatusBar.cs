/*
 * Keeps status-bar text, progress visibility and percentage, and redraws after each property
 * change. Every setter calls SetView, which re-enters itself on the main MDI form's thread through
 * a blocking Invoke when called from another thread, then lets the subclass draw.
 * CStatusBarStandard draws onto a WinForms StatusBar and adds it to or removes it from a form.
 */
using System;
using System.Windows.Forms;

namespace DraroVel
{
	public abstract class CStatusBar
	{
		#region Абстрактный класс и его суррогаты
		
		private string Text_;
		private bool ProgressBarVisible_;
		private int PercentComplete_;

		public void SetView()
		{
			if (CGui.MainMdiForm.InvokeRequired)
				CGui.MainMdiForm.Invoke(new System.Threading.ThreadStart(this.SetView));
			else
				SetViewImplementor();
		}

		protected abstract void SetViewImplementor();
		
		public abstract void Create(Form form);

		public abstract void Remove(Form form);
		#endregion

        #region Constructors

		public CStatusBar()
		{
		}
		#endregion

		#region Properties
		public virtual string Text 
		{
			get
			{
				return Text_;
			}

			set
			{
				Text_ = value;
				SetView();
			}
		}

		public virtual bool ProgressBarVisible
		{
			get
			{
				return ProgressBarVisible_;
			}

			set
			{
				ProgressBarVisible_ = value;
				SetView();
			}
		}

		public virtual int PercentComplete
		{
			get
			{
				return PercentComplete_;
			}

			set
			{
				PercentComplete_ = value;				
				SetView();
			}
		}
        #endregion
    }

    public class CStatusBarStandard : CStatusBar
	{
		private StatusBar StatusBar_;

        #region Constructors
		public CStatusBarStandard(StatusBar statusBar) : this(statusBar, "")
		{
		}
		
		/// <summary>
		/// Assigning Text already calls SetView, so CGui.MainMdiForm has to be set before this
		/// constructor runs.
		/// </summary>
		public CStatusBarStandard(StatusBar statusBar, string text)
		{
			StatusBar_ = statusBar;
			Text = text;
		}
		#endregion

		#region Properties
		public StatusBar StatusBar
		{
			get
			{
				return StatusBar_;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException();
				
				StatusBar_ = value;
				SetView();
			}
		}
		#endregion

		#region Реализация суррогатов

		/// <summary>
		/// Panels are turned off and only Text is shown; ProgressBarVisible and PercentComplete are
		/// not read here.
		/// </summary>
		protected override void SetViewImplementor()
		{
			StatusBar.ShowPanels = false;
			StatusBar.Text = Text;
		}

		public override void Create( Form form)
		{
			form.Controls.Add( StatusBar);
		}
		public override void Remove( Form form)
		{
			form.Controls.Remove(StatusBar);
		}
		#endregion
	}
}
