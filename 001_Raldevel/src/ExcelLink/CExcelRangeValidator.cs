/*
 * Declares a validity check on a value. The ref description lets an implementation pass text back
 * along with the result.
 */
namespace ExcelLink
{
    public abstract class CExcelRangeValidator
    {
        public abstract bool IsValid(object valueObject, ref string description);
    }
}
