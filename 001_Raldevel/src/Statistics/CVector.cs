/*
 * Single-row or single-column matrix addressed by one position. Orientation comes from the stored
 * array's shape: one row means horizontal, otherwise vertical. Changing the orientation replaces
 * the array with its transpose. Indexers, element insert and remove, and validation all route to
 * the matching row or column operation of CMatrix according to that orientation.
 */
namespace Statistics
{
	/// <summary>
	/// Summary description for CVector.
	/// </summary>
	public class CVector: CMatrix
	{

		#region Constructors and Destructor
		public CVector(int rowsCount, int columnsCount): base(rowsCount, columnsCount)
		{
			// A 3×1 or 1×4 shape is accepted; 2×3 throws.
			if ((rowsCount != 1) && (columnsCount != 1))
				throw new System.ArgumentOutOfRangeException("Vector dimention out of range");
		}
		public CVector(double[,] vector): base(vector) {}
		
		/// <summary>
		/// Fills a 1×n array and transposes it to n×1 when a vertical vector is asked for.
		/// </summary>
		public CVector(double[] values, bool IsHorizontal):this(new double[1, values.Length])
		{
			for (var i = 0; i < values.Length; i++) 
				Matrix_[0, i] = values[i];
			
			if (!IsHorizontal) Matrix_ = Transpose().Array;
		}

		protected CVector() {}
		#endregion
		
		#region Indexer

		public double this[int index]
		{
			// Reads the array directly, while the setter goes through the CMatrix indexer.
			get => IsHorizontal ? Matrix_[0, index] : Matrix_[index, 0];
			set 
            { 
                if (IsHorizontal)
                    base[0, index] = value; 
                else 
                    base[index, 0] = value;
			}
		}

		public double this[object variable]
		{
			get
			{
				// MatrixVariables maps the variable to a position for the current orientation.
				var index = MatrixVariables.GetVectorRowColumnIndex(variable, IsHorizontal);
				var vector = this[index];

				return vector;
			}
			set
			{
				var index = MatrixVariables.GetVectorRowColumnIndex(variable, IsHorizontal);
				this[index] = value;
			}
		}

		#endregion

		public double[] VectorArray
		{
			get
			{
				// Length is the larger dimension, so a 1×5 or 5×1 vector yields five values.
				var dimention = System.Math.Max(ColumnsCount, RowsCount);
				var values = new double[dimention];
				for (var i = 0; i < dimention; i++) values[i] = this[i];

				return values;
			}
		}

		public bool IsHorizontal
		{
			// A 1×1 vector counts as horizontal.
			get => Matrix_.GetLength(0) == 1;
			set 
			{
				if (IsHorizontal != value) Matrix_ = Transpose().Array;
			}
		}

		public CVector Transpose()
		{
			CMatrix newMatrix = new CMatrix(Array);
			newMatrix = newMatrix.Transpose();
			return new CVector(newMatrix.Array);
		}


		/// <summary>
		/// Builds a column vector of values drawn uniformly from [minimum, maximum); minimum 2,
		/// maximum 5 and a draw of 0.5 give 3.5.
		/// </summary>
		public static CVector CreateRandomVector(int dimention, int minimum, int maximum)
		{
			var vector = new CVector(dimention, 1);
			var generator = new System.Random();

			for (var i = 0; i < dimention; i++)
				vector[i] = minimum + (maximum - minimum) * generator.NextDouble();

			return vector;
		}

		public static CVector CreateRandomVector(int dimention) => CreateRandomVector(dimention, 0, 1);

		#region ICloneable Members

		public override CMatrix Clone()
		{
			// Uses the protected parameterless constructor and copies this vector's state through
			// Read.
			var matrix = new CVector();
			matrix.Read(this);
			return matrix;
		}
		#endregion

		protected override bool ValidateMatrix(double[,] array, ref string description)
		{
			if ((array.GetLength(0) != 1) && (array.GetLength(1) != 1))
			{
				description = "Vector dimention out of range";
				return false;
			}
			return base.ValidateMatrix (array, ref description);
		}

		#region Add & Remove

		/// <summary>
		/// Calls the base row or column method directly; the overrides below forward here, so
		/// InsertRow on a horizontal vector inserts a column, and calling base avoids looping back.
		/// </summary>
		public void InsertElement(int index, object variable)
		{
			if (IsHorizontal)
				base.InsertColumn(index, variable);
			else
				base.InsertRow(index, variable);
		}

		public override void InsertRow(int index, object variable)
		{
			InsertElement(index, variable);
		}

		public override void InsertColumn(int index, object variable)
		{
			InsertElement(index, variable);
		}

		/// <summary>
		/// Same orientation routing for removal.
		/// </summary>
		public void RemoveElement(int index)
		{
			if (IsHorizontal)
				base.RemoveColumn(index);
			else
				base.RemoveRow(index);
		}

		public override void RemoveRow(int index)
		{
			RemoveElement(index);
		}

		public override void RemoveColumn(int index)
		{
			RemoveElement(index);
		}

		#endregion
	}
}
