/*
 * Creates CZButton wrappers for either a standard WinForms Button or a DevExpress SimpleButton,
 * using one lazily created shared instance of the factory.
 */
using System;
using System.Windows.Forms;

namespace DraroVel
{
    public class CZButtonFactory
    {
        private static CZButtonFactory Instance_ = null;
        private CZButtonFactory() { }
        public static CZButtonFactory Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CZButtonFactory();

                return Instance_;
            }
        }
        public CZButton CreateButton(Control control)
        {
            // Dispatch compares exact runtime types, so a subclass of either button type falls
            // through to the ArgumentException. For the two matching types, the casts select the
            // typed overloads below.
            if (control.GetType() == typeof(Button))
                return CreateButton(control as Button);
            else if (control.GetType() == typeof(DevExpress.XtraEditors.SimpleButton))
                return CreateButton(control as DevExpress.XtraEditors.SimpleButton);
            else
                throw new System.ArgumentException("Invalid control type");
        }
        public CZButton CreateButton(Button button)
        {
            return new CZButtonStandart(button);
        }
        public CZButton CreateButton(DevExpress.XtraEditors.SimpleButton button)
        {
            return new CZButtonDevExpress(button);
        }
    }
}
