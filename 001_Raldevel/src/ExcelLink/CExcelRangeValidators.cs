/*
 * Combines several range validators into one that passes only when every member passes, checked in
 * the order they were added.
 */
using System.Collections;

using Excel;

namespace ExcelLink
{
  public class CExcelRangeValidators : CExcelRangeValidator
  {
    ArrayList ExcelRangeValidators_;

    public CExcelRangeValidators()
    {
      ExcelRangeValidators_ = new ArrayList();
    }

    public CExcelRangeValidators(params CExcelRangeValidator[] excelRangeValidators) : this()
    {
      ExcelRangeValidators_.AddRange(excelRangeValidators);
    }

    public ICollection ExcelRangeValidators
    {
      get { return ExcelRangeValidators_; }
    }

    public void Add(CExcelRangeValidator excelRangeValidator)
    {
      ExcelRangeValidators_.Add(excelRangeValidator);
    }

    /// <summary>
    /// Stops at the first failure and leaves its message in description; later validators are not
    /// run. An empty list counts as valid.
    /// </summary>
    public override bool IsValid(object valueObject, ref string description)
    {
      foreach (CExcelRangeValidator excelRangeValidator in ExcelRangeValidators_)
        if (!excelRangeValidator.IsValid(valueObject, ref description))
          return false;

      return true;
    }
  }
}
