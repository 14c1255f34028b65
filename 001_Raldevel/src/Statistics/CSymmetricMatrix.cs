/*
 * Adds symmetric and covariance matrices on top of the square matrix. The symmetric indexer writes
 * each value to both mirrored cells, and a static switch, off by default, decides whether whole
 * arrays are checked for exact symmetry. The covariance matrix converts between variances,
 * standard deviations and correlations, and builds itself from a sampling whose rows are
 * variables. It extracts a lower triangular root by the Cholesky recurrence. Its element checks
 * run strict or soft depending on a second static switch, and the soft path lets NaN entries
 * through so incomplete matrices can be stored.
 */
using System;

namespace Statistics
{
    /// <summary>
    /// Represents a symmetric matrix.
    /// </summary>
    public class CSymmetricMatrix : CSquareMatrix
    {
        /// <summary>
        /// Shared by all instances; while false, ValidateMatrix skips the pairwise symmetry test.
        /// </summary>
        private static bool EnableValidateSymmetric_ = false;

        /// <summary>
        /// Indicates if validation of symmetric of matrix is enabled.
        /// </summary>
        /// <remarks>
        /// User must use this static properti instead of checking inner
        /// validation enabled field explicitly.
        /// </remarks>
        public static bool EnableValidateSymmetric
        {
            get
            {
                return EnableValidateSymmetric_;
            }
            set
            {
                EnableValidateSymmetric_ = value;
            }
        }

        /// <summary>
        /// Sets value of the element of matrix with given indexes.
        /// </summary>
        public override double this[int row, int column]
        {
            set
            {
                // The mirror is written straight into Matrix_ rather than through this indexer,
                // which would re-enter this setter without end. Only the setter is overridden;
                // reads use the inherited getter.
                base[row, column] = value;
                Matrix_[column, row] = value;
            }
        }

        /// <summary>
        /// Initializes new simmetric matrix with given size.
        /// </summary>
        /// <param name="count">Number of columns and rows of symmetric matrix.</param>
        public CSymmetricMatrix(int count)
            : base(count)
        { }

        /// <summary>
        /// Initializes new symmetric matrix from given array.
        /// </summary>
        /// <param name="squareMatrix"></param>
        public CSymmetricMatrix(double[,] squareMatrix)
            : base(squareMatrix)
        {
        }

        /// <summary>
        /// Default empty constructor.
        /// </summary>
        protected CSymmetricMatrix()
        { }

        /// <summary>
        /// Transposes <b>this</b> symmetric matrix.
        /// </summary>
        /// <returns><b>this</b> symmetric matrix.</returns>
        public override CMatrix Transpose()
        {
            // Returns the same instance, not a copy, so changes to the result change this matrix.
            return this;
        }

        /// <summary>
        /// Clones this square matrix.
        /// </summary>
        /// <returns></returns>
        public override CMatrix Clone()
        {
            // The clone is created empty and filled by Read, so it keeps the symmetric type.
            CSymmetricMatrix clone = new CSymmetricMatrix();
            clone.Read(this);
            return clone;
        }

        protected override bool ValidateMatrix(double[,] array, ref string description)
        {
            if (!base.ValidateMatrix(array, ref description))
                return false;
            // Check enable flags.
            if (!EnableValidateSymmetric)
                return true;
            // Each pair is compared once, with j starting above the diagonal. The comparison is
            // exact, so entries that differ only by rounding fail, and so does a NaN pair.
            for (int i = 0; i < array.GetLength(0); i++)
                for (int j = i + 1; j < array.GetLength(1); j++)
                    if (array[i, j] != array[j, i])
                    {
                        description = "Matrix isn't a symmetric";
                        return false;
                    }
            return true;
        }
    }

    /// <summary>
    /// Represents covariance matrix.
    /// </summary>
    public class CCovarianceMatrix : CSymmetricMatrix
    {
        /// <summary>
        /// Shared by all instances; while false, element checks take the soft path and
        /// ValidateMatrix skips the positive semidefinite test.
        /// </summary>
        private static bool EnableValidateCovariance_ = false;
        /// <summary>
        /// Indicates if validation of covariance of matrix is enabled.
        /// </summary>
        /// <remarks>
        /// User must use this static property instead of checking inner
        /// validation enabled field explicitly.
        /// </remarks>
        public static bool EnableValidateCovariance
        {
            get
            {
                return EnableValidateCovariance_;
            }
            set
            {
                EnableValidateCovariance_ = value;
            }
        }

        private string Name_ = "";

        /// <summary>
        /// Gets and sets name of covariance matrix.
        /// </summary>
        public string Name
        {
            get
            {
                return Name_;
            }
            set
            {
                Name_ = value;
            }
        }

        /// <summary>
        /// Determines wetger this matrix name is default.
        /// </summary>
        public bool NameIsDefault
        {
            get
            {
                // An empty name counts as default; ToString returns this name.
                return Name_ == "";
            }
        }

        /// <summary>
        /// Gets string representation of the matrix.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
        
        /// <summary>
        /// Gets and sets s.d. vector of this covariance matrix.
        /// </summary>
        public CSDVector SdVector
        {
            get
            {
                CVector diagonalVector = this.DiagonalElements;
                // The result is shaped like the diagonal vector and holds the square root of each
                // variance; a negative variance gives NaN.
                double[,] array = new double[diagonalVector.RowsCount, diagonalVector.ColumnsCount];
                for (int i = 0; i < diagonalVector.RowsCount; i++)
                    for (int j = 0; j < diagonalVector.ColumnsCount; j++)
                        array[i, j] = Math.Sqrt(diagonalVector[i, j]);
                CSDVector sdVector = new CSDVector(array);
                // Variables are copied so the s.d. vector is labelled like the matrix.
                sdVector.MatrixVariables.Read(MatrixVariables);
                return sdVector;
            }
            set
            {
                // The passed vector itself is switched to horizontal, so the caller's object
                // changes; its values are then read as value[0, i].
                value.IsHorizontal = true;
                if (value.ColumnsCount != this.ColumnsCount)
                    throw new ArrayTypeMismatchException("Invalid size of vector.");
                string message = "";
                // Every value is checked before any write, so a rejected vector leaves the
                // diagonal unchanged.
                for (int i = 0; i < this.RowsCount; i++)
                    if (!this.ValidateElement(i, i, value[0, i], ref message))
                        throw new ArgumentException(message);
                // Only the diagonal is written, directly into Matrix_ as squares: an s.d. of 2
                // stores 4. Off-diagonal covariances stay as they were.
                for (int i = 0; i < this.RowsCount; i++)
                    this.Matrix_[i, i] = value[0, i] * value[0, i];
            }
        }

        /// <summary>
        /// Gets and sets correlation matrix of this covariance matrix.
        /// </summary>
        public CCorrelationMatrix CorrelationMatrix
        {
            get
            {
                double[,] array = new double[this.RowsCount, this.RowsCount];
                // Each entry is cov(i,j) / sqrt(var i * var j), with the diagonal fixed at 1. For
                // example, variances 4 and 9 with covariance 3 give 3/6 = 0.5.
                for (int i = 0; i < this.RowsCount; i++)
                    for (int j = 0; j < this.RowsCount; j++)
                        if (j == i)
                            array[i, j] = 1d;
                        else
                            array[i, j] = this.Matrix_[i, j] / Math.Sqrt(this.Matrix_[i, i] * Matrix_[j, j]);
                CCorrelationMatrix correlationMatrix = new CCorrelationMatrix(array);
                correlationMatrix.MatrixVariables.Read(this.MatrixVariables);
                return correlationMatrix;
            }
            set
            {
                if (value.RowsCount != this.RowsCount)
                    throw new ArgumentException("Correlation matrix is not compatible with covariance matrix or s.d. vector.");
                // The current s.d. vector is read before Array is replaced, so variances are kept
                // and only the off-diagonal covariances follow the new correlations.
                Array = value.GetCovarianceMatrix(SdVector).Array;
            }
        }

        /// <summary>
        /// Initializes instance of covariance matrix and loads s.d. vectors with
        /// #1 values.
        /// </summary>
        /// <param name="count"></param>
        public CCovarianceMatrix(int count)
            : base(count)
        {
            double[] arg1 = new double[count];
            for (int i = 0; i < count; i++)
                arg1[i] = 1d;
            // S.d. values of 1 put 1 on every diagonal cell, which satisfies the strict
            // positive-diagonal rule.
            SdVector = new CSDVector(arg1, true);
        }

        public CCovarianceMatrix(double[,] covarianceMatrix)
            : base(covarianceMatrix)
        {
        }

        public CCovarianceMatrix(CCorrelationMatrix correlationMatrix, CSDVector sdVector)
            : base(correlationMatrix.GetCovarianceMatrix(sdVector).Array)
        {
            // The base receives covariances rebuilt from the correlations and s.d. values;
            // variable labels come from the correlation matrix.
            MatrixVariables.Read(correlationMatrix.MatrixVariables);
        }

        public CCovarianceMatrix(CCorrelationMatrix correlationMatrix, CSDVector sdVector, string name)
            : base(correlationMatrix.GetCovarianceMatrix(sdVector).Array)
        {
            MatrixVariables.Read(correlationMatrix.MatrixVariables);
            // Name_ is set directly after the base data is in place.
            this.Name_ = name;
        }


        protected CCovarianceMatrix() 
        { }

        /// <summary>
        /// Calculates vector of means of each row of sampling.
        /// </summary>
        /// <param name="sampling"></param>
        /// <returns></returns>
        public static CVector CalculateExpVector(double[][] sampling)
        {
            int countRows = sampling.GetLength(0);
            CVector expVect = new CVector(countRows,1);

            for (int i = 0; i < countRows; i++)
            {
                for (int j = 0; j < sampling[i].GetLength(0); j++)
                    expVect[i] += sampling[i][j];
                // Each row is one variable's observations, and rows may differ in length. Example:
                // row [1, 3] sums to 4, and dividing by 2 gives 2; a row with no values gives 0/0,
                // which is NaN.
                expVect[i] = expVect[i]/sampling[i].GetLength(0);
            }
            return expVect;
        }

        /// <summary>
        /// Calculates covariance matrix built upon sampling.
        /// </summary>
        /// <param name="sampling"></param>
        /// <returns></returns>
        public static CCovarianceMatrix Calculate(double[][] sampling)
        {
            int numRows = sampling.GetLength(0);
            CVector[] columnVector = new CVector[numRows];
            for (int i = 0; i < numRows; i++)
            {
                // Each row becomes one vector, so entry (i, j) of the result is the covariance of
                // rows i and j.
                columnVector[i] = new CVector(sampling[i], true);
            }
            
            // The matrix starts with 1 on the diagonal; every cell of the lower triangle is then
            // overwritten.
            CCovarianceMatrix covMatrix = new CCovarianceMatrix(numRows);
            for (int i = 0; i < numRows; i++)
            {
                // For two rows the write order is (0,0), (1,1), (1,0), so both variances are
                // already stored when an off-diagonal value is checked against them.
                for (int j = i; j >= 0; j--)
                {
                    // Only the lower triangle is filled, diagonal first so that the covariance check
                    // sees the row's own variance, and the symmetric setter mirrors it.
                    covMatrix[i, j] = Covariance(columnVector[i], columnVector[j]);
                }
            }
            return covMatrix;
        }

        /// <summary>
        /// Calculates covariance between lhs and rhs vector.
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public static double Covariance(CVector lhs, CVector rhs)
        {
            // A vector has one dimension equal to 1, so rows plus columns minus 1 is its length.
            // Both vectors must have the same length but may differ in orientation.
            if (lhs.ColumnsCount + lhs.RowsCount != rhs.ColumnsCount + rhs.RowsCount)
                throw new ArgumentException("Vectors have different dimention");

            double expRhs = 0;
            double expLhs = 0;
            int dimention = rhs.RowsCount + rhs.ColumnsCount - 1;

            for (int i = 0; i < dimention; i++)
            {
                expRhs += rhs[i];
                expLhs += lhs[i];
            }
            // Dividing by n, not n - 1, gives the population covariance.
            expRhs /= dimention;
            expLhs /= dimention;

            double[] array = new double[dimention];
            for (int i = 0; i < dimention; i++)
                array[i] = expRhs;
            CMatrix expRhsVect = new CVector(array, rhs.IsHorizontal);
            for (int i = 0; i < dimention; i++)
                array[i] = expLhs;
            CMatrix expLhsVect = new CVector(array, lhs.IsHorizontal);

            // Subtracting the constant mean vectors gives the deviations; wrapping the result in a
            // new vector lets its orientation be set.
            expRhsVect = new CVector(((CMatrix)rhs - expRhsVect).Array);
            expLhsVect = new CVector(((CMatrix)lhs - expLhsVect).Array);
            ((CVector)expRhsVect).IsHorizontal = true;
            ((CVector)expLhsVect).IsHorizontal = false;

            // A horizontal vector times a vertical one gives a 1x1 product holding the sum of
            // deviation products. Example: lhs [1,3] and rhs [2,6] have means 2 and 4 and
            // deviations [-1,1] and [-2,2]; the sum is 4, and 4/2 = 2.
            return ((expRhsVect * expLhsVect)[0, 0]) / dimention;
        }

        public override void Read(CMatrix matrix)
        {
            // Name is copied only when the source is a covariance matrix; otherwise the current
            // name stays. Clone relies on this to carry the name.
            base.Read(matrix);
            CCovarianceMatrix covarianceMatrix = matrix as CCovarianceMatrix;
            if (covarianceMatrix != null)
                Name = covarianceMatrix.Name;
        }

        /// <summary>
        /// Clones this covariance matrix.
        /// </summary>
        /// <returns></returns>
        public override CMatrix Clone()
        {
            CCovarianceMatrix clone = new CCovarianceMatrix();
            clone.Read(this);
            return clone;
        }

        protected override bool ValidateMatrix(double[,] array, ref string description)
        {
            if (!base.ValidateMatrix(array, ref description))
                return false;
            // Each diagonal element goes through ValidateElement, which takes the soft path when
            // the covariance switch is off, so a non-positive variance is rejected whether or not
            // the switch is on.
            for (int i = 0; i < array.GetLength(0); i++)
                if (!ValidateElement(array, i, i, array[i, i], ref description))
                    return false;
            // Check enable flags.
            if (!EnableValidateCovariance)
                return true;
            // The positive semidefinite test runs only when the switch is on.
            if (!IsPositiveSemidefinite(array))
            {
                description = "Covariance matrix is not positive semidefinite.";
                return false;
            }
            return true;
        }

        protected override bool ValidateElement(double[,] array, int row, int column, double value, ref string description)
        {
            if (!base.ValidateElement(array, row, column, value, ref description))
                return false;
            // Check enable flags.
            if (!EnableValidateCovariance)
                return this.SoftValidateElement(array, row, column, value, ref description);
            // Validate elements.
            if (row == column)
            {
                // A variance must be strictly positive, so zero is rejected.
                if (value <= 0d)
                {
                    description = "Diagonal elements of covariance matrix must be positive";
                    return false;
                }
            }
            else
            {
                // An off-diagonal value is bounded by the product of the two standard deviations
                // read from the same array: variances 4 and 9 allow at most 6 in magnitude, so 6.5
                // fails.
                if (Math.Abs(value) > Math.Sqrt(array[row, row] * array[column, column]))
                {
                    description = "Elements of corresponding correlation matrix must in [-1..1].";
                    return false;
                }
            }
            return true;
        }

        protected override bool SoftValidateElement(double[,] array, int row, int column, double value, ref string description)
        {
            if (!base.SoftValidateElement(array, row, column, value, ref description))
                return false;
            // Validate elements.
            if (row == column)
            {
                // Soft checks apply the same rules but skip any test that involves a NaN value or
                // a NaN variance, so matrices with missing entries can still be stored.
                if (!double.IsNaN(value) && value <= 0d)
                {
                    description = "Diagonal elements of covariance matrix must be positive";
                    return false;
                }
            }
            else
            {
                if (!double.IsNaN(value) && !double.IsNaN(array[row, row]) && !double.IsNaN(array[column, column]) && Math.Abs(value) > Math.Sqrt(array[row, row] * array[column, column]))
                {
                    description = "Elements of corresponding correlation matrix must in [-1..1].";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Computes a lower triangular L such that L times its transpose equals this matrix, using
        /// the Cholesky recurrence; cells above the diagonal are not written. Example:
        /// [[4,2],[2,5]] gives L00 = 4/2 = 2, L10 = 2/2 = 1 and L11 = (5-1)/sqrt(5-1) = 2.
        /// </summary>
        public CSquareMatrix Root(bool throwException)
        {
            int dim = this.ColumnsCount;
            CSquareMatrix res = new CSquareMatrix(dim);
            for (int i = 0; i < dim; i++)
            {
                for (int j = 0; j <= i; j++)
                {
                    double a = 0, b = 0;
                    for (int k = 0; k <= j - 1; k++)
                    {
                        a += res[i, k] * res[j, k];
                        b += Math.Pow(res[j, k], 2);
                    }
                    // On the diagonal this reduces to sqrt(a_jj - b). Failure is detected only
                    // through a NaN result, such as the root of a negative remainder.
                    double value = (this[i, j] - a) / Math.Sqrt(this[j, j] - b);
                    if (double.IsNaN(value))
                    {
                        // With throwException false the method returns null instead of throwing;
                        // the parameterless Root uses this mode.
                        if (throwException)
                            throw new ArgumentException("Cannot perform extraction of the root on this matrix. Check matrix for positive semidefiniteness.");
                        else
                        {
                            res = null;
                            return null;
                        }
                    }
                    res[i, j] = value;
                }
            }
            return res;
        }

        /// <summary>
        /// Runs the same recurrence on a raw array without keeping the factor. Because it is
        /// static, it can check an array before the array is stored, as ValidateMatrix does. It
        /// returns false at the first NaN and throws for a non-square array.
        /// </summary>
        public static bool IsPositiveSemidefinite(double[,] semidefiniteMatrix)
        {
            if (semidefiniteMatrix.GetLength(0) != semidefiniteMatrix.GetLength(1))
                throw new ArgumentException("Argument must be reference to square array.");
            int dim = semidefiniteMatrix.GetLength(0);
            CSquareMatrix res = new CSquareMatrix(dim);
            for (int i = 0; i < dim; i++)
            {
                for (int j = 0; j <= i; j++)
                {
                    double a = 0, b = 0;
                    for (int k = 0; k <= j - 1; k++)
                    {
                        a += res[i, k] * res[j, k];
                        b += Math.Pow(res[j, k], 2);
                    }
                    double value = (semidefiniteMatrix[i, j] - a) / Math.Sqrt(semidefiniteMatrix[j, j] - b);
                    if (double.IsNaN(value))
                        return false;
                    res[i, j] = value;
                }
            }
            return true;
        }

        public CSquareMatrix Root()
        {
            return Root(false);
        }

        public override void InsertRowColumn(int index, object variable)
        {
            // The first variance is read before the array grows, so even an insert at index 0
            // copies the old first diagonal value, and the new variable's variance equals it. This
            // needs at least one row.
            double newDiagonalElement = this[0, 0];
            double[,] newArray = this.InsertRowColumn(this.Array, index);
            newArray[index, index] = newDiagonalElement;
            this.Array = newArray;
            // Variables are inserted at the same index so they stay aligned with the new row and
            // column.
            this.MatrixVariables.InsertRowColumn(index, variable);
        }
    }
}
