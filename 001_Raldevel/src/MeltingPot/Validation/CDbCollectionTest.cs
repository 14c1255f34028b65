/*
 * Holds an empty test class that has only a parameterless constructor.
 */
namespace MeltingPot.Validation
{
    public class CDbCollectionTest
    {
        public CDbCollectionTest()
        {
        }
    }
}
