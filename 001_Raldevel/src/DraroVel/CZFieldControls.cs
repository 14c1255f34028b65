/*
 * Wraps a WinForms editor behind one abstract field interface: text, style, selection, an edited
 * flag and four events. The numeric variant drives a DevExpress SpinEdit. It hooks the editor's
 * events in its constructor and re-raises them from the wrapper, with the wrapper as sender.
 * Entering the editor sets the edited flag and Validating clears it, both only when the editor is
 * not read-only. IsEdited therefore reports whether the user is inside the field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;


namespace DraroVel
{
  public abstract class CZFieldControl
  {
    Control Control_;

    public abstract string Text { get; set; }
    public abstract CZStyle Style { get; set; }
    public abstract bool IsEdited { get; }

    public abstract void Select(int start, int length);
    public abstract void LostFocus();
    public abstract event EventHandler Focus;
    public abstract event EventHandler FocusLost;
    public abstract event EventHandler TextChanged;
    public abstract event KeyEventHandler KeyDown;

    protected abstract void OnFocus();
    protected abstract void OnFocusLost();
    protected abstract void OnTextChanged();
    protected abstract void OnKeyDown(KeyEventArgs e);

    public CZFieldControl(Control control)
    {
      Control_ = control;
    }

    public Control Control
    {
      get { return Control_; }
    }

  }

  public class CZFieldControlNumber : CZFieldControl
  {
    SpinEdit Control_;
    bool IsEdited_ = false;

    public CZFieldControlNumber(SpinEdit control)
      : base(control)
    {
      Control_ = control;
      // Removing the buttons leaves a numeric text box without spin arrows.
      Control_.Properties.Buttons.Clear();
      Control_.TextChanged += new EventHandler(Control__TextChanged);
      Control_.Validating += new System.ComponentModel.CancelEventHandler(Control__Validating);
      Control_.Enter += new EventHandler(Control__Enter);
      Control_.DoubleClick += new EventHandler(Control__DoubleClick);
      Control_.KeyDown += new KeyEventHandler(Control__KeyDown);
    }

    public override string Text
    {
      get
      {
        return Control_.Text;
      }
      set
      {
        Control_.Text = value;
      }
    }

    public override CZStyle Style
    {
      get
      {
        // Returns a new snapshot, so changing it does not restyle the control; the setter ignores
        // a null style.
        return new CZStyle(Control_.BackColor, Control_.ForeColor, Control_.Font);
      }
      set
      {
        if (value != null)
        {
          Control_.BackColor = value.BackColor;
          Control_.ForeColor = value.ForeColor;
          Control_.Font = value.Font;
        }
      }
    }

    public override bool IsEdited
    {
      get
      {
        return IsEdited_;
      }
    }

    public override void Select(int start, int length)
    {
      Control_.Select(start, length);
    }

    /// <summary>
    /// Moves focus off the editor by focusing each Button placed directly on the form, so the last
    /// one keeps focus. Leaving the editor raises Validating and so FocusLost. The editor must sit
    /// on a form, and buttons in nested containers or of derived types are not matched.
    /// </summary>
    public override void LostFocus()
    {
      foreach (Control control in Control_.FindForm().Controls)
        if (control.GetType() == typeof(Button))
          control.Focus();
    }

    public override event EventHandler Focus = null;
    public override event EventHandler FocusLost = null;
    public override event EventHandler TextChanged = null;
    public override event KeyEventHandler KeyDown = null;

    protected override void OnFocus()
    {
      IsEdited_ = true;
      if (Focus != null)
        Focus(this, new EventArgs());
    }

    protected override void OnFocusLost()
    {
      IsEdited_ = false;
      if (FocusLost != null)
        FocusLost(this, new EventArgs());
    }

    protected override void OnTextChanged()
    {
      if (TextChanged != null)
        TextChanged(this, new EventArgs());
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (KeyDown != null)
        KeyDown(this, e);
    }

    void Control__Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (!Control_.Properties.ReadOnly)
        OnFocusLost();
    }

    void Control__Enter(object sender, EventArgs e)
    {
      if (!Control_.Properties.ReadOnly)
        OnFocus();
    }

    void Control__DoubleClick(object sender, EventArgs e)
    {
      // Double-click selects the whole value so typing replaces it.
      Control_.SelectAll();
    }

    void Control__TextChanged(object sender, EventArgs e)
    {
      OnTextChanged();
    }

    void Control__KeyDown(object sender, KeyEventArgs e)
    {
      OnKeyDown(e);
    }
  }
}
