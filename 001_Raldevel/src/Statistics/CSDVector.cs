/*
 * Vector whose elements may not be negative, enforced through the CMatrix validation hooks.
 */
namespace Statistics
{
	/// <summary>
	/// Summary description for CSDVector.
	/// </summary>
	public class CSDVector: CVector
	{

		public CSDVector(int rowsCount, int columnsCount): base(rowsCount, columnsCount)
		{
		}
		public CSDVector(double[,] vector): base(vector) {}
		public CSDVector(double[] values, bool IsHorizontal):base(values, IsHorizontal){}

		/// <summary>
		/// Hides the base Transpose so the transposed copy keeps this type's non-negative checks.
		/// </summary>
		public new CSDVector Transpose()
		{
			CMatrix newMatrix = new CMatrix(Array);
			newMatrix = newMatrix.Transpose();
			return new CSDVector(newMatrix.Array);
		}

		protected override bool ValidateElement(double[,] array, int row, int column, double value, ref string description)
		{
			if (!base.ValidateElement (array, row, column, value, ref description)) return false;
			// Zero passes; only values below 0.0 are rejected.
			if (value < 0.0) 
			{
				description = "Elements of SD Vector must be positive";
				return false;
			}
			return true;
		}
		/// <summary>
		/// Runs the element checks only, through ValidateElements, without the CVector shape check.
		/// </summary>
		protected override bool ValidateMatrix(double[,] array, ref string description)
		{
			return ValidateElements (array, ref description);
		}
	}
}
