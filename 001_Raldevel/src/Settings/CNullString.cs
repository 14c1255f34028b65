/*
 * Holds a replaceable text, "<All>" by default, that ToString returns.
 */
namespace Settings
{
    public class CNullString
    {
        private string NullString_ = "<All>";

        public CNullString() { }

        public CNullString(string nullString) { NullString_ = nullString; }

        public string NullString { get { return NullString_; } set { NullString_ = value; } }

        public override string ToString()
        {
            return NullString_;
        }
    }
}
