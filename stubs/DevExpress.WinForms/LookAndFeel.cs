// Stand-in for DevExpress.LookAndFeel (UserLookAndFeel, ISupportLookAndFeel): skins are accepted
// and kept, and have no effect on drawing; the controls draw with Windows Forms defaults.

namespace DevExpress.LookAndFeel
{
    /// <summary>
    /// Skin settings of a control; the skin name is stored and ignored.
    /// </summary>
    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel Default_ = new UserLookAndFeel();

        /// <summary>
        /// The shared settings that controls use while UseDefaultLookAndFeel is true.
        /// </summary>
        public static UserLookAndFeel Default
        {
            get { return Default_; }
        }

        public string SkinName { get; set; } = "";

        public bool UseDefaultLookAndFeel { get; set; } = true;
    }

    /// <summary>
    /// A control that has look-and-feel settings.
    /// </summary>
    public interface ISupportLookAndFeel
    {
        bool IgnoreChildren { get; }
        UserLookAndFeel LookAndFeel { get; }
    }
}
