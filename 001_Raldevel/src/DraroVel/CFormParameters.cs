/*
 * Keeps per-form display settings inside the form's Tag. Any earlier Tag value is wrapped rather
 * than replaced.
 */
namespace DraroVel
{
    public class CFormParameters
    {
        public CFormParameters() { }

        private bool ModalFormIsResizable_ = false;

        public bool ModalFormIsResizable
        {
            get
            {
                return ModalFormIsResizable_;
            }

            set
            {
                ModalFormIsResizable_ = value;
            }
        }

        private string IconName_;
        public string IconName
        {
            get
            {
                return IconName_;
            }

            set
            {
                IconName_ = value;
            }
        }

        private object Tag_;

        public object Tag
        {
            get
            {
                return Tag_;
            }

            set
            {
                Tag_ = value;
            }
        }

        public void Set(bool modalFormIsResizable, string iconName)
        {
            ModalFormIsResizable = modalFormIsResizable;
            IconName = iconName;
        }

        public static CFormParameters GetOrCreateFormParameters(System.Windows.Forms.Form form)
        {
            CFormParameters result;

            // Once the parameters object is in place, repeated calls return that same instance.
            if (form.Tag is CFormParameters)
            {
                result = form.Tag as CFormParameters;
            }
            else
            {
                result = new CFormParameters();
                // The previous Tag moves into the new object's own Tag; e.g. a form whose Tag was
                // 5 ends up holding a parameters object whose Tag is 5.
                result.Tag = form.Tag;
                form.Tag = result;
            }

            return result;
        }

        public static void SetFormIsResizable(System.Windows.Forms.Form form)
        { 
            // The parameters object is created first when the form has none, so this also works on
            // a fresh form.
            GetOrCreateFormParameters(form).ModalFormIsResizable = true;
        }
    }
}
