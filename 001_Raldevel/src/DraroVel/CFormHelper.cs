/*
 * Runs helper actions on behalf of one owner form. It shows child forms either as MDI children or
 * as dialogs, and it runs work with a wait indicator, error reporting and a view refresh.
 * ExecuteMethod brackets the call with CGui.WaitPlus and CGui.WaitMinus. It refreshes the owner
 * through SetView only when the call returns normally, and it passes any exception to
 * ErrorOccured.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace DraroVel
{
    public class CFormHelper
    {
        public CFormHelper(Form form, bool showAsMdiForm) 
        {
            Form_ = form;
            ShowAsMdiForm_ = showAsMdiForm;
        }

        /// <summary>
        /// Forms wrapped with this constructor show their child forms as MDI children by default.
        /// </summary>
        public CFormHelper(Form form)
            : this(form, true)
        {
        }

        #region   Properties

            private Form Form_;
            public Form Form
            {
                get
                {
                    return Form_;
                }
            }

            public IHasSetView FormHasSetView
            {
                get
                {
                    IHasSetView result = Form as IHasSetView;

                    return result;
                }
            }

            private bool ShowAsMdiForm_;
            public bool ShowAsMdiForm
            {
                get
                {
                    return ShowAsMdiForm_;
                }

                set
                {
                    ShowAsMdiForm_ = value;
                }
            }
        #endregion

        #region   Methods

            public void ShowFormMdi(Form form)
            {
                CGui.SetNonModalForm(form);

                // The MDI parent is chosen in order: the owner itself when it is a container, then
                // the owner's own MDI parent, then CGui.MainMdiForm.
                if (Form.IsMdiContainer)
                    form.MdiParent = Form;
                else if (Form.MdiParent != null)
                    form.MdiParent = Form.MdiParent;
                else
                    form.MdiParent = CGui.MainMdiForm;

                form.Show();
            }
            public void ShowFormDialog(Form form)
            {
                CGui.ShowDialog(Form, form);
            }
            public void ShowForm(Form form)
            {
                if (ShowAsMdiForm)
                    ShowFormMdi(form);
                else
                    ShowFormDialog(form);
            }

            public virtual void ErrorOccured(Exception e)
            {
                CGui.Exception(e);
                CFormsFactory.Instance.ShowExceptionForm(e);
            }

            public void ExecuteMethod(ThreadStart method)
            {
                // The bare delegate is wrapped with a null second argument, so both overloads
                // share one execution path.
                CMethod method_ = new CMethod(method, null);

                ExecuteMethod(method_);
            }

            public virtual void ExecuteMethod(CMethod method)
            {
                try
                {
                    CGui.WaitPlus();

                    method.Invoke();

                    SetView();
                }
                catch (Exception e)
                {
                    ErrorOccured(e);
                }
                finally
                {
                    // WaitMinus sits in finally, so every WaitPlus is matched even when the call
                    // or SetView throws.
                    CGui.WaitMinus();
                }
            }

            public virtual void SetView()
            {
                if (FormHasSetView != null)
                {
                    // Pending window messages are processed before the refresh, so it runs after
                    // queued UI work; owners that do not implement IHasSetView are skipped.
                    Application.DoEvents();
                    FormHasSetView.SetView();
                }
            }
        #endregion
    }
}
