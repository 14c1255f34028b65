/*
 * A symmetric matrix of correlations. It starts with a unit diagonal, can be scaled by a
 * standard-deviation vector into a covariance matrix, can be filled at random, and adds
 * correlation rules on top of the base class validation. A static switch chooses between strict
 * checks and soft checks. The soft checks apply the same rules but let NaN values pass. Diagonal
 * cells cannot be edited, and each inserted row and column gets 1 on its diagonal.
 */
using System;

namespace Statistics
{
	public class CCorrelationMatrix : CSymmetricMatrix
	{
		public CCorrelationMatrix(int count) : base(count)
		{
			// Sets the diagonal to 1 so a newly sized matrix already meets the rule for diagonal
			// cells.
			SetDiagonalElementsValues();
		}
		public CCorrelationMatrix(double[,] correlationMatrix) : base(correlationMatrix)
		{
		}
		public CCorrelationMatrix(CCovarianceMatrix covarianceMatrix) : base(covarianceMatrix.CorrelationMatrix.Array)
		{
		}
		protected CCorrelationMatrix() : base()
		{ }
		private void SetDiagonalElementsValues(double[,] array) {
			for (int i = 0; i < array.GetLength(0); i++)
				array[i, i] = 1;
		}
		private void SetDiagonalElementsValues()
		{
			SetDiagonalElementsValues(Matrix_);
		}
		public CCovarianceMatrix GetCovarianceMatrix(CSDVector sdVector)
		{
			double[,] firstArray = new double[RowsCount, RowsCount];
			// Each cell becomes r[i,j]*sd[i]*sd[j]; e.g. r=0.5 with sd 2 and 3 gives 3, and the
			// diagonal becomes sd[i] squared.
			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < RowsCount; j++)
					firstArray[i, j] = Matrix_[i, j] * (sdVector[i] * sdVector[j]);
			}
			return new CCovarianceMatrix(firstArray);
		}
		static bool EnableValidateCorrelation_ = false;
		public static CCorrelationMatrix CreateRandomMatrix(int dimention)
		{
			CCorrelationMatrix result = new CCorrelationMatrix(dimention);
			Random d = new Random();
			for (int i = 0; i < dimention; i++)
			{
				// Only cells with j <= i are assigned here, and off-diagonal values lie in [0,
				// 0.2).
				for (int j = 0; j <= i; j++)
					if (i == j)
						result[i, j] = 1;
					else
						result[i, j] = d.NextDouble() / 5;
			}
			return result;
		}
		public override CMatrix Clone()
		{
			// Creates the copy through the protected constructor and fills it with Read, so the
			// clone keeps this derived type.
			CCorrelationMatrix result = new CCorrelationMatrix();
			result.Read(this);
			return result;
		}
		public static bool EnableValidateCorrelation
		{
			get { return CCorrelationMatrix.EnableValidateCorrelation_; }
			set { CCorrelationMatrix.EnableValidateCorrelation_ = value; }
		}
		protected override bool ValidateMatrix(double[,] array, ref string description)
		{
			if (!base.ValidateMatrix(array, ref description))
				return false;
			// Stops at the first failing cell, leaving that cell's message in description.
			for (int row = 0; row < array.GetLength(0); row++)
				for (int column = 0; column < array.GetLength(1); column++)
					if (!ValidateElement(row, column, array[row, column], ref description))
						return false;
			return true;
		}
		protected override bool ValidateElement(double[,] array, int row, int column, double value, ref string description)
		{
			if (!base.ValidateElement(array, row, column, value, ref description))
				return false;
			// The flag is static and false by default, so every instance uses the soft rules until
			// it is turned on.
			if (!CCorrelationMatrix.EnableValidateCorrelation)
				return SoftValidateElement(array, row, column, value, ref description);
			if (row == column)
			{
				if (value != 1)
				{
					description = "Diagonal elements of correlation matrix is not 1.";
					return false;
				}
			}
			else
			{
				if (Math.Abs(value) > 1)
				{
					description = "Elements of correlation matrix must in [-1..1].";
					return false;
				}
			}
			return true;
		}
		protected override bool SoftValidateElement(double[,] array, int row, int column, double value, ref string description)
		{
			if (!base.SoftValidateElement(array, row, column, value, ref description))
				return false;
			if (row == column)
			{
				// A NaN value passes here; only non-NaN values must equal 1.
				if (!double.IsNaN(value) && value != 1)
				{
					description = "Diagonal elements of correlation matrix is not 1.";
					return false;
				}
			}
			else
			{
				if (!double.IsNaN(value) && Math.Abs(value) > 1)
				{
					description = "Elements of correlation matrix must in [-1..1].";
					return false;
				}
			}
			return true;
		}
		public override bool AllowElementEditing(int row, int column)
		{
			string str = "";
			if (!CheckIndex(row, column, ref str))
				return false;
			// Diagonal cells are never editable, because they must stay at 1.
			if (row == column)
				return false;
			return base.AllowElementEditing(row, column);
		}
		public override void InsertRowColumn(int index, object variable)
		{
			double[,] tempArray = InsertRowColumn(Array, index);
			// Sets the new diagonal cell to 1 before the array is stored, keeping the unit
			// diagonal.
			tempArray[index, index] = 1;
			Array = tempArray;
			MatrixVariables.InsertRowColumn(index, variable);
		}
	}
}
