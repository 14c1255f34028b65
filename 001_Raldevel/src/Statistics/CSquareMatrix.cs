/*
 * Specializes the general matrix for the square case: it computes a determinant by elimination on
 * a private copy, reads the diagonal into a vector and counts NaN entries. Every row or column
 * insert or removal acts on the row and the column at the same index together, so the shape stays
 * square. Validation refuses non-square arrays before the base checks run. Clone builds an empty
 * instance and copies this one into it through Read.
 */
using System;
using System.Linq;

namespace Statistics
{
    /// <summary>
    /// Represents a square matrix.
    /// </summary>
    public class CSquareMatrix : CMatrix
    {
        /// <summary>
        /// Calculates determinant of this square matrix.
        /// </summary>
        /// <returns>Determinant of this square matrix.</returns>
        public double Determinant()
        {
            // Gaussian elimination with partial pivoting on a copy; each row swap flips the sign.
            double[,] array = (double[,])Matrix_.Clone();
            double determinant = 1;
            for (int k = 0; k < this.RowsCount; k++)
            {
                int pivot = k;
                for (int i = k + 1; i < this.RowsCount; i++)
                    if (Math.Abs(array[i, k]) > Math.Abs(array[pivot, k]))
                        pivot = i;
                // A zero pivot after choosing the largest magnitude means the whole column at and
                // below row k is zero, so the matrix is singular. An empty matrix skips the loop
                // and returns 1.
                if (array[pivot, k] == 0)
                    return 0;
                if (pivot != k)
                    determinant = -determinant;
                // Only columns from k onward are swapped, because columns left of k are already
                // zero in both rows.
                for (int j = k; j < this.RowsCount; j++)
                {
                    double value = array[k, j];
                    array[k, j] = array[pivot, j];
                    array[pivot, j] = value;
                }
                determinant *= array[k, k];
                for (int i = k + 1; i < this.RowsCount; i++)
                {
                    // Example: [[2,1],[4,3]] picks row 1 as pivot, so the sign becomes -1 and the
                    // determinant -4. Factor 0.5 leaves row 1 as [0,-0.5], and the last step gives
                    // -4 * -0.5 = 2.
                    double factor = array[i, k] / array[k, k];
                    for (int j = k; j < this.RowsCount; j++)
                        array[i, j] -= factor * array[k, j];
                }
            }
            return determinant;
        }

        /// <summary>
        /// Builds a vertical or horizontal vector from the diagonal elements of this square matrix.
        /// </summary>
        public CVector DiagonalElements
        {
            get
            {
                double[] diagonalElements = new double[this.RowsCount];
                for (int i = 0; i < this.RowsCount; i++)
                    diagonalElements[i] = Matrix_[i, i];
                return new CVector(diagonalElements, true);
            }
        }

        /// <summary>
        /// Returns number of NaN in upper diagonal submatrix including diagonal elements.
        /// </summary>
        public override int NumberOfNaNs
        {
            get
            {
                int numberOfNaNs = 0;
                for (int i = 0; i < this.RowsCount; i++)
                {
                    // Starting j at i reads only the diagonal and upper triangle, so a 3x3 matrix
                    // checks 6 cells, and a NaN below the diagonal is not counted.
                    for (int j = i; j < this.ColumnsCount; j++)
                        if (double.IsNaN(this[i, j]))
                            numberOfNaNs++;
                }
                return numberOfNaNs;
            }
        }

        /// <summary>
        /// Returns number of NaN in diagonal of matrix.
        /// </summary>
        public int NumberOfDiagonalNaNs
        {
            get
            {
                int numberOfDiagonalNaNs = 0;
                for (int i = 0; i < this.RowsCount; i++)
                    if (double.IsNaN(this[i, i]))
                        numberOfDiagonalNaNs++;
                return numberOfDiagonalNaNs;
            }
        }

        /// <summary>
        /// Initializes a new instance of square matrix with given size.
        /// </summary>
        /// <param name="count"></param>
        public CSquareMatrix(int count)
            : base(count, count)
        { }

        public CSquareMatrix(double[,] squareMatrix)
            : base(squareMatrix)
        {
        }

        /// <summary>
        /// Default empty constructor.
        /// </summary>
        protected CSquareMatrix()
        {
        }

        /// <summary>
        /// Clones this square matrix.
        /// </summary>
        /// <returns></returns>
        public override CMatrix Clone()
        {
            // The protected empty constructor gives an instance with no data; Read then fills it
            // from this, and the clone keeps the runtime type CSquareMatrix.
            CSquareMatrix clone = new CSquareMatrix();
            clone.Read(this);
            return clone;
        }

        protected override bool ValidateMatrix(double[,] array, ref string description)
        {
            // Squareness is checked first so the base checks only see square arrays; description
            // carries the reason back to the caller.
            if (array.GetLength(0) != array.GetLength(1))
            {
                description = "Matrix isn't a square";
                return false;
            }
            return base.ValidateMatrix(array, ref description);
        }

        public override void InsertRow(int index, object variable)
        {
            // Row inserts and column inserts both map to one combined insert, so the matrix stays
            // square.
            this.InsertRowColumn(index, variable);
        }

        public override void InsertColumn(int index, object variable)
        {
            this.InsertRowColumn(index, variable);
        }

        public virtual void  InsertRowColumn(int index, object variable)
        {
            double[,] newArray = this.InsertRowColumn(this.Array, index);
            this.Array = newArray;
            // The variables list is updated at the same index so it stays aligned with the new row
            // and column.
            this.MatrixVariables.InsertRowColumn(index, variable);
        }

        public override void RemoveRow(int index)
        {
            this.RemoveRowColumn(index);
        }

        public override void RemoveColumn(int index)
        {
            this.RemoveRowColumn(index);
        }

        public virtual void RemoveRowColumn(int index)
        {
            double[,] newArray = this.RemoveRowColumn(this.Array, index);
            this.Array = newArray;
            this.MatrixVariables.RemoveRowColumn(index);
        }

        protected double[,] InsertRowColumn(double[,] array, int index)
        {
            // The row is inserted first, then the column at the same index on the grown array, so
            // an n by n array becomes n+1 by n+1.
            double[,] resultArray = this.InsertRow(array, index);
            resultArray = this.InsertColumn(resultArray, index);
            return resultArray;
        }

        protected double[,] RemoveRowColumn(double[,] array, int index)
        {
            // Removal mirrors insertion: the row first, then the column at the same index.
            double[,] resultArray = this.RemoveRow(array, index);
            resultArray = this.RemoveColumn(resultArray, index);
            return resultArray;
        }
    }
}
