/*
 * Turns an object into text with its own ToString, and subclasses can override this.
 */
#pragma warning disable 1591
namespace DraroVel.Formats
{
    public class CToStringProvider
    {
        public CToStringProvider()
        {
        }

        public virtual string ToString(object obj)
        {
            // A null object throws here.
            string s = obj.ToString();

            return s;
        }
    }
}
