using System;
using System.Windows.Forms;


namespace Statistics
{
	/// <summary>
	/// A two-dimensional double matrix with optional row and column variables. Writes through the
	/// indexer and the Array setter pass through overridable validation hooks.
	/// </summary>
	public class CMatrix
	{
        /// <summary>
        /// Declaring of a 2 dimensional array as Matrix_.
        /// </summary>
        protected double[,] Matrix_;
        /// <summary>
        /// MatrixVariables property backing field.
        /// </summary>
        CMatrixVariables MatrixVariables_;
        /// <summary>
        /// Flag that indicates whether it is allowed to insert or remove variables from this matrix.
        /// </summary>
        bool AllowInsertRemoveVariables_ = true;

        /// <summary>
        /// Constructor: allocates the given size of the matrix.
        /// </summary>
        public CMatrix(int rowsCount, int columnsCount)
        {
            if (rowsCount <= 0 || columnsCount <= 0)
                throw new ArgumentException("Size of matrix must be positive integer.");
            Matrix_ = new double[rowsCount, columnsCount];
            // Elements are already zero after allocation.
            Matrix_.Initialize();
        }
        /// <summary>
        /// Constructor: allocates the given size of a matrix and fills it with values.
        /// </summary>
        public CMatrix(double[,] matrix) : this(matrix.GetLength(0), matrix.GetLength(1))
        {
            string description = "";
            if (!ValidateMatrix(matrix, ref description))
                throw new ArgumentException(description);
            // The chained constructor allocates first and this array then replaces it. Cloning
            // keeps later changes to the caller's array out of this matrix.
            Matrix_ = (double[,]) matrix.Clone();
        }
        /// <summary>
        /// Protected constructor, needed for derivative classes.
        /// </summary>
        protected CMatrix(){}

        // Procedures for accessing fields.
        // --------------------------------
        /// <summary>
        /// Array property.
        /// </summary>
        virtual public double[,] Array
        {
            get
            {
                // The internal array itself is returned. Writing into it skips ValidateElement.
                return Matrix_;
            }
            set
            {
                string description = "";
                if (!ValidateMatrix(value, ref description))
                    throw new ArgumentException(description);
                // The whole array is validated before storing. A clone is stored, so the caller
                // keeps no live reference.
                Matrix_ = (double[,]) value.Clone();
            }
        }
        /// <summary>
        /// Indexer.
        /// </summary>
        virtual public double this[int row, int column]
        {
            get
            {
                string description = "";
                // Reads only check the bounds. Writes go through ValidateElement, which subclasses
                // may make stricter.
                if (!CheckIndex(row, column, ref description))
                    throw new ArgumentOutOfRangeException(description);
                return Matrix_[row, column];
            }
            set
            {
                string description = "";
                if (!ValidateElement(row, column, value, ref description))
                    throw new ArgumentException(description);
                else
                    Matrix_[row, column] = value;
            }
        }
        /// <summary>
        /// Number of rows.
        /// </summary>
        public int RowsCount
        {
            get
            {
                return this.Matrix_.GetLength(0);
            }
        }
        /// <summary>
        /// Number of columns.
        /// </summary>
        public int ColumnsCount
        {
            get
            {
                return this.Matrix_.GetLength(1);
            }
        }
        /// <summary>
        /// Flag that indicates whether it is allowed to insert or remove variables from this matrix.
        /// </summary>
        public bool AllowInsertRemoveVariables
        {
            get
            {
                return AllowInsertRemoveVariables_;
            }
            set
            {
                AllowInsertRemoveVariables_ = value;
            }
        }

        // Misc. procedures.
        // -----------------

        /// <summary>
        /// Returns a transpose matrix.
        /// </summary>
        /// <returns>Transposed matrix.</returns>
        virtual public CMatrix Transpose()
        {
            double[,] res = new double[this.Matrix_.GetLength(1), this.Matrix_.GetLength(0)];
            for (int row = 0; row < this.RowsCount; row++)
                for (int column = 0; column < this.ColumnsCount; column++)
                    res[column, row] = this.Matrix_[row, column];

            return new CMatrix(res);
        }
        /// <summary>
        /// Changes all elements with a given value to a given value.
        /// </summary>
        /// <param name="from">Value to be changed.</param>
        /// <param name="to">Value to change to.</param>
        public void ChangeAllValues(double from, double to)
        {
            for (int i = 0; i < RowsCount; i++)
            {
                for (int j = 0; j < ColumnsCount; j++)
                {
                    // NaN never equals NaN, so NaN values are matched with IsNaN.
                    if (this[i, j] == from || (Double.IsNaN(this[i, j]) && Double.IsNaN(from)))
                        this[i, j] = to;
                }
            }
        }

        virtual public int NumberOfNaNs
        {
            get
            {
                int result = 0;
                for (int i = 0; i < RowsCount; i++)
                {
                    for (int j = 0; j < ColumnsCount; j++)
                    {
                        if (Double.IsNaN(this[i, j]))
                            result++;
                    }
                }

                return result;
            }
        }

        public bool HasNoNaNs
        {
            get
            {
                return (this.NumberOfNaNs == 0);
            }
        }

        /// <summary>
        /// Returns elements of the matrix in string form.
        /// </summary>
        /// <returns>The string which represents the values the matrix' elements.</returns>
        public override string ToString()
        {
            string message = "";
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColumnsCount; j++)
                    message += String.Format(" {0:f3}\t", this.Matrix_[i, j]);
                message += String.Format("\n");
            }
            
            return message;
        }
        /// <summary>
        /// Sets the value of the instance to the value of the given matrix.
        /// </summary>
        /// <param name="matrix">Matrix to copy.</param>
        virtual public void Read(CMatrix matrix)
        {
            // The Array setter clones, so the two matrices share no storage. Validation of this
            // instance runs on the copied values.
            Array = matrix.Array;
            MatrixVariables.Read(matrix.MatrixVariables);
            AllowInsertRemoveVariables = matrix.AllowInsertRemoveVariables;
        }
        /// <summary>
        /// Returns a clone of a matrix.
        /// </summary>
        /// <returns>Clone of a matrix.</returns>
        virtual public CMatrix Clone()
        {
            // The parameterless constructor leaves Matrix_ null until Read fills it.
            CMatrix result = new CMatrix();
            result.Read(this);
            return result;
        }
        /// <summary>
        /// Sums two matrices.
        /// </summary>
        /// <param name="rhs">Left operand.</param>
        /// <param name="lhs">Right operand.</param>
        /// <returns>The sum of two matrices.</returns>
        public static CMatrix operator+(CMatrix rhs, CMatrix lhs)
        {
            // Despite the names, rhs is the left operand. Both operands must have the same shape.
            if (rhs.RowsCount != lhs.RowsCount || rhs.ColumnsCount != lhs.ColumnsCount)
                throw new ArrayTypeMismatchException("Cannot sum matrices with diverse numbers of dimensions.");
            double[,] m = new double[rhs.RowsCount, rhs.ColumnsCount];
            double[,] m1 = rhs.Array;
            double[,] m2 = lhs.Array;
            for (int i = 0; i < m1.GetLength(0); i++)
                for (int j = 0; j < m1.GetLength(1); j++)
                    m[i, j] = m1[i, j] + m2[i, j];
            
            return new CMatrix(m);
        }
        /// <summary>
        /// Sustracts two matrices.
        /// </summary>
        /// <param name="rhs">Left operand.</param>
        /// <param name="lhs">Right operand.</param>
        /// <returns>Sustraction of two matrices. Rhs - Lhs.</returns>
        public static CMatrix operator-(CMatrix rhs, CMatrix lhs)
        {
            // Subtraction is done as addition of the negated right operand.
            return rhs + (-lhs);
        }
        /// <summary>
        /// Reverses sign of a matrix.
        /// </summary>
        /// <param name="matrix">Matrix to reverse sign of.</param>
        /// <returns>Matrix with reversed sign.</returns>
        public static CMatrix operator-(CMatrix matrix)
        {
            // Negation clones, so it keeps the matrix variables. The binary operators return a new
            // CMatrix without them.
            CMatrix result = matrix.Clone();
            for (int i = 0; i < result.RowsCount; i++)
                for (int j = 0; j < result.ColumnsCount; j++)
                    result[i, j] = -result[i, j];

            return result;
        }
        /// <summary>
        /// Multiplies two matrices.
        /// </summary>
        /// <param name="rhs">Left operand.</param>
        /// <param name="lhs">Right operand.</param>
        /// <returns>Product of two matrices.</returns>
        public static CMatrix operator*(CMatrix rhs, CMatrix lhs)
        {
            // Example shapes: 2x3 times 3x4 gives 2x4.
            if (rhs.ColumnsCount != lhs.RowsCount)
                throw new ArrayTypeMismatchException("Cannot multiply matrices with distinct numbers of dimensions.");
            double[,] m = new double[rhs.RowsCount, lhs.ColumnsCount];
            for (int i = 0; i < rhs.RowsCount; i++)
                for (int j = 0; j < lhs.ColumnsCount; j++)
                {
                    // Each element sums over the shared dimension. The element is zeroed
                    // explicitly before the sum.
                    m[i, j] = 0;
                    for (int k = 0; k < rhs.ColumnsCount; k++)
                        m[i, j] += rhs[i, k] * lhs[k, j];
                }

            return new CMatrix(m);
        }
        /// <summary>
        /// Product of a matrix and a scalar.
        /// </summary>
        /// <param name="matrix">A matrix.</param>
        /// <param name="scalar">A scalar.</param>
        /// <returns>The product of a matrix and a scalar.</returns>
        public static CMatrix operator*(CMatrix matrix, double scalar)
        {
            double[,] m = new double[matrix.RowsCount, matrix.ColumnsCount];
            for (int i = 0; i < matrix.RowsCount; i++)
                for (int j = 0; j < matrix.ColumnsCount; j++)
                    m[i, j] = matrix[i, j] * scalar;

            return new CMatrix(m);
        }
        /// <summary>
        /// Product of a scalar and a matrix.
        /// </summary>
        /// <param name="scalar">A scalar.</param>
        /// <param name="matrix">A matrix.</param>
        /// <returns>The product of a scalar and a matrix.</returns>
        public static CMatrix operator*(double scalar, CMatrix matrix)
        {
            return matrix * scalar;
        }

        /// <summary>
        /// Turns validation on for all matrix operations.
        /// </summary>
        public static void ValidationOn()
        {
            // These flags are static, so the change applies to every matrix of those types at
            // once.
            CSymmetricMatrix.EnableValidateSymmetric = true;
            CCovarianceMatrix.EnableValidateCovariance = true;
            CCorrelationMatrix.EnableValidateCorrelation = true;
        }
        /// <summary>
        /// Turns validation off for all matrix operations.
        /// </summary>
        public static void ValidationOff()
        {
            CSymmetricMatrix.EnableValidateSymmetric = false;
            CCovarianceMatrix.EnableValidateCovariance = false;
            CCorrelationMatrix.EnableValidateCorrelation = false;
        }

        // Validation.
        // -----------

        /// <summary>
        /// Validates whether the given value is good to insert into the corresponding cell of the matrix.
        /// </summary>
        /// <param name="array">Array.</param>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="value">Value.</param>
        /// <param name="description">Error description.</param>
        /// <returns>Whether the given value is good to insert into the corresponding cell of the matrix.</returns>
        protected virtual bool ValidateElement(double[,] array, int row, int column, double value, ref string description)
        {
            return CheckIndex(array, row, column, ref description);
        }
        /// <summary>
        /// Validates whether the given value is good to insert into the corresponding cell of the matrix.
        /// The validation is used as a soft validation.
        /// </summary>
        /// <param name="array">Array.</param>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="value">Value.</param>
        /// <param name="description">Error description.</param>
        /// <returns>Whether the given value is good to insert into the corresponding cell of the matrix.</returns>
        protected virtual bool SoftValidateElement(double[,] array, int row, int column, double value, ref string description)
        {
            return CheckIndex(array, row, column, ref description);
        }
        /// <summary>
        /// Validates whether the given value is good to insert into the corresponding cell of the matrix.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="value">Value.</param>
        /// <param name="description">Error description.</param>
        /// <returns>Whether the given value is good to insert into the corresponding cell of the matrix.</returns>
        protected virtual bool ValidateElement(int row, int column, double value, ref string description)
        {
            // Validation is checked against the current internal array.
            bool result = this.ValidateElement(this.Array, row, column, value, ref description);
            return result;
        }

        /// <summary>
        /// Validates the whole matrix.
        /// </summary>
        /// <param name="array">Array to be validated.</param>
        /// <param name="description">Error description.</param>
        /// <returns>Whether the given array is OK.</returns>
        protected bool ValidateElements(double[,] array, ref string description)
        {
            for (int row = 0; row < this.RowsCount; row++)
            {
                for (int column = 0; column < this.ColumnsCount; column++)
                {
                    // The first failing element stops the loop. Its description is left in the ref
                    // parameter.
                    if (!ValidateElement(array, row, column, array[row, column], ref description))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Validates whether it is allowed to change all values of a given array at the time.
        /// </summary>
        /// <param name="array">Array to be validated.</param>
        /// <param name="description">Error description.</param>
        /// <returns>Whether changing all values of a given array at the time is allowed.</returns>
        protected virtual bool ValidateMatrix(double[,] array, ref string description)
        {
            // The base class accepts any array. Subclasses override this to impose structural
            // rules.
            return true;
        }
        /// <summary>
        /// Validates this matrix, so that it should not be simply Matrix_. because Matrix is a multi-dimensional array
        /// and this may not work in derived classes.
        /// </summary>
        /// <param name="description">Error description.</param>
        /// <returns>Whether the matrix passes validation.</returns>
        public bool ValidateMatrix(ref string description)
        {
            return ValidateMatrix(this.Array, ref description);
        }

        /// <summary>
        /// Checks index for validity concerning indices to this matrix.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="description">Error description.</param>
        /// <returns>Whether indices are fit to the given array.</returns>
        protected bool CheckIndex(int row, int column, ref string description)
        {
            bool result = CheckIndex(this.Array, row, column, ref description);
            return result;
        }
        /// <summary>
        /// Checks index for validity concerning indices to the given array.
        /// </summary>
        /// <param name="array">Array to check index values on.</param>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <param name="description">Error description.</param>
        /// <returns>Whether indices are fit to the given array.</returns>
        virtual protected bool CheckIndex(double[,] array, int row, int column, ref string description)
        {
            // Rows are checked before columns, so when both indices are bad only the row message
            // is returned.
            if (row < 0 || row >= array.GetLength(0))
            {
                description = "Row index is out of range";
                return false;
            }
            else if (column < 0 || column >= array.GetLength(1))
            {
                description = "Column index is out of range";
                return false;
            }
             else
                 return true;
        }
        /// <summary>
        /// Determines whether it is allowed to edit a point with the given indices.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <returns>Whether it is allowed to edit (by the user) a point with the given indices.</returns>
        public virtual bool AllowElementEditing(int row, int column)
        {
            return true;
        }

        /// <summary>
        /// Row and column variables of the matrix.
        /// </summary>
        public CMatrixVariables MatrixVariables
        {
            get
            {
                // An empty variables object is created on first read, so this property never
                // returns null.
                if (MatrixVariables_ == null)
                    MatrixVariables_ = new CMatrixVariables();
                return MatrixVariables_;
            }
            set
            {
                // Values are copied through Read, so later changes to value do not reach this
                // matrix.
                MatrixVariables_ = new CMatrixVariables();
                MatrixVariables_.Read(value);
            }
        }
        /// <summary>
        /// Indexer with given value of 2 indicies.
        /// Retrievesvalue, assuming that the first index Variables will be replaced with corresponding row index
        /// and the second one will be replaced with corresponding column index.
        /// The corresponding indices are set by simple search in the RowVariables and ColumnVariabless arrays,
        /// Unless no corresponding value is found, an exception is thrown.
        /// </summary>
        /// <param name="variableOne">First index of the related variable.</param>
        /// <param name="variableTwo">Second index of the related variable.</param>
        /// <returns>Element of array which corresponds to indices derived from variableOne and variableTwo.</returns>
        public double this[object variableOne, object variableTwo]
        {
            get
            {
                // Lookups go by the variables' stored order. A variable that is not found is
                // reported by the lookup methods.
                int row = this.MatrixVariables.GetRowIndex(variableOne);
                int column = this.MatrixVariables.GetColumnIndex(variableTwo);
                double result = this[row, column];
                return result;
            }
            set
            {
                int row = this.MatrixVariables.GetRowIndex(variableOne);
                int column = this.MatrixVariables.GetColumnIndex(variableTwo);
                this[row, column] = value;
            }
        }

        /// <summary>
        /// Inserts a row at the pecified index.
        /// </summary>
        /// <param name="index">Index of array, at which to insert row.</param>
        /// <param name="variable">Variable object of inserted row.</param>
        public virtual void InsertRow(int index, object variable)
        {
            // The permission check runs first. The array changes before the variables, so a failed
            // array step leaves the variables as they were.
            this.CheckInsertRemovePossibility();
            double[,] array = this.InsertRow(this.Array, index);
            this.Array = array;
            this.MatrixVariables.InsertRow(index, variable);
        }
        /// <summary>
        /// Inserts a column at the pecified index.
        /// </summary>
        /// <param name="index">Index of array, at which to insert column.</param>
        /// <param name="variable">Variable object of inserted column.</param>
        public virtual void InsertColumn(int index, object variable)
        {
            this.CheckInsertRemovePossibility();
            double[,] array = this.InsertColumn(this.Array, index);
            this.Array = array;
            this.MatrixVariables.InsertColumn(index, variable);
        }
        /// <summary>
        /// Removes a row at the pecified index.
        /// </summary>
        /// <param name="index">Index of array, at which to remove row.</param>
        virtual public void RemoveRow(int index)
        {
            this.CheckInsertRemovePossibility();
            double[,] array = this.RemoveRow(this.Array, index);
            this.Array = array;
            this.MatrixVariables.RemoveRow(index);
        }
        /// <summary>
        /// Removes a column at the pecified index.
        /// </summary>
        /// <param name="index">Index of array, at which to remove column.</param>
        virtual public void RemoveColumn(int index)
        {
            this.CheckInsertRemovePossibility();
            double[,] array = this.RemoveColumn(this.Array, index);
            this.Array = array;
            this.MatrixVariables.RemoveColumn(index);
        }

        /// <summary>
        /// Moves a row with its variable to the new index; the rows between shift by one.
        /// </summary>
        /// <param name="oldIndex">Old index.</param>
        /// <param name="newIndex">New index.</param>
        public void MoveRow(int oldIndex, int newIndex)
        {
            double[,] array = this.InsertRow(this.RemoveRow(this.Array, oldIndex), newIndex);
            CopyArray(this.Array, array, oldIndex, 0, oldIndex + 1, this.ColumnsCount, newIndex, 0);
            this.Array = array;
            object variable = this.MatrixVariables.RowsVariablesList == null ? null : this.MatrixVariables.RowsVariablesList[oldIndex];
            this.MatrixVariables.RemoveRow(oldIndex);
            this.MatrixVariables.InsertRow(newIndex, variable);
        }
        /// <summary>
        /// Moves a column with its variable to the new index; the columns between shift by one.
        /// </summary>
        /// <param name="oldIndex">Old index.</param>
        /// <param name="newIndex">New index.</param>
        public void MoveColumn(int oldIndex, int newIndex)
        {
            double[,] array = this.InsertColumn(this.RemoveColumn(this.Array, oldIndex), newIndex);
            CopyArray(this.Array, array, 0, oldIndex, this.RowsCount, oldIndex + 1, 0, newIndex);
            this.Array = array;
            object variable = this.MatrixVariables.ColumnsVariablesList == null ? null : this.MatrixVariables.ColumnsVariablesList[oldIndex];
            this.MatrixVariables.RemoveColumn(oldIndex);
            this.MatrixVariables.InsertColumn(newIndex, variable);
        }

        /// <summary>
        /// Checks whether insert or remove operations are allowed. If not, throws an ArgumentException exception.
        /// </summary>
        void CheckInsertRemovePossibility()
        {
            if (!this.AllowInsertRemoveVariables)
                throw new ArgumentException("Cannot insert and remove variables from this matrix.");
        }

        /// <summary>
        /// Copies the maximum possible array.
        /// </summary>
        /// <param name="arrayFrom">Source array.</param>
        /// <param name="arrayTo">Target array.</param>
        protected void CopyArray(double[,] arrayFrom, double[,] arrayTo)
        {
            int fromRows = arrayFrom.GetLength(0);
            int fromColumns = arrayFrom.GetLength(1);
            int toRows = arrayTo.GetLength(0);
            int toColumns = arrayTo.GetLength(1);
            // Only the overlap of the two shapes is copied. Target cells outside it are untouched.
            int rows = fromRows < toRows ? fromRows : toRows;
            int columns = fromColumns < toColumns ? fromColumns : toColumns;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    arrayTo[i, j] = arrayFrom[i, j];
                }
            }
        }

        /// <summary>
        /// Copies array.
        /// </summary>
        /// <param name="arrayFrom">Source array.</param>
        /// <param name="arrayTo">Target array.</param>
        /// <param name="minimumFromRows">Minimum row index for the source array.</param>
        /// <param name="minimumFromColumns">Minimum column index for the source array.</param>
        /// <param name="maximumFromRows">Upper bound for the maximum possible row index in source array.</param>
        /// <param name="maximumFromColumns">Upper bound for the maximum possible column index in source array.</param>
        /// <param name="minimumToRows">Minimum row index for the target array.</param>
        /// <param name="minimumToColumns">Minimum column index for the target array.</param>
        protected void CopyArray(double[,] arrayFrom, double[,] arrayTo, int minimumFromRows, int minimumFromColumns, int maximumFromRows, int maximumFromColumns, int minimumToRows, int minimumToColumns)
        {
            // Offsets shift source indices into the target. For example, source rows 1 to 2 with
            // minimumToRows 2 land in rows 2 to 3.
            int rowsOffset = minimumToRows - minimumFromRows;
            int columnsOffset = minimumToColumns - minimumFromColumns;
            for (int i = minimumFromRows; i < maximumFromRows; i++)
            {
                for (int j = minimumFromColumns; j < maximumFromColumns; j++)
                {
                    arrayTo[i + rowsOffset, j + columnsOffset] = arrayFrom[i, j];
                }
            }
        }

        /// <summary>
        /// Clears array with values in the given ranges.
        /// </summary>
        /// <param name="array">Array to clear.</param>
        /// <param name="minimumRows">Left border of rows indices.</param>
        /// <param name="minimumColumns">Left border of columns indices.</param>
        /// <param name="maximumRows">Right border of rows indices.</param>
        /// <param name="maximumColumns">Right border of columns indices.</param>
        protected void ClearArray(double[,] array, int minimumRows, int minimumColumns, int maximumRows, int maximumColumns)
        {
            for (int i = minimumRows; i < maximumRows; i++)
            {
                for (int j = minimumColumns; j < maximumColumns; j++)
                {
                    array[i, j] = 0;
                }
            }
        }
        /// <summary>
        /// Inserts a row at the given index with zero values.
        /// </summary>
        /// <param name="array">Array to modify.</param>
        /// <param name="index">Index of modify row.</param>
        /// <returns>Modified array.</returns>
        protected double[,] InsertRow(double[,] array, int index)
        {
            int rows = array.GetLength(0);
            int columns = array.GetLength(1);
            if (index < 0 || index > rows)
                throw new ArgumentException("Invalid index of inserting row.");
            double[,] newArray = new double[rows + 1, columns];
            // For example, inserting at 1 into 3 rows: row 0 is copied as is, rows 1 and 2 move to
            // 2 and 3, and row 1 is zeroed.
            CopyArray(array, newArray, 0, 0, index, columns, 0, 0);
            CopyArray(array, newArray, index, 0, rows, columns, index + 1, 0);
            // The new row is set to zero explicitly.
            ClearArray(newArray, index, 0, index + 1, columns);
            return newArray;
        }
        /// <summary>
        /// Inserts a column at the given index with zero values.
        /// </summary>
        /// <param name="array">Array to modify.</param>
        /// <param name="index">Index of modify column.</param>
        /// <returns>Modified array.</returns>
        protected double[,] InsertColumn(double[,] array, int index)
        {
            int rows = array.GetLength(0);
            int columns = array.GetLength(1);
            if (index < 0 || index > columns)
                throw new ArgumentException("Invalid index of inserting column.");
            double[,] newArray = new double[rows, columns + 1];
            CopyArray(array, newArray, 0, 0, rows, index, 0, 0);
            CopyArray(array, newArray, 0, index, rows, columns, 0, index + 1);
            ClearArray(newArray, 0, index, rows, index + 1);
            return newArray;
        }
        /// <summary>
        /// Removes a row at teh given index.
        /// </summary>
        /// <param name="array">Array to modify.</param>
        /// <param name="index">Index of row to remove.</param>
        /// <returns>Modified array.</returns>
        protected double[,] RemoveRow(double[,] array, int index)
        {
            int rows = array.GetLength(0);
            int columns = array.GetLength(1);
            // A matrix must keep at least one row.
            if (rows == 1)
                throw new ArgumentException("Can't remove row from horizontal vector.");
            if (index < 0 || index >= rows)
                throw new ArgumentException("Invalid index of removing row.");
            double[,] newArray = new double[rows - 1, columns];
            CopyArray(array, newArray, 0, 0, index, columns, 0, 0);
            // Rows after the removed index shift up by one. For example, removing 1 from 3 rows
            // maps 0 to 0 and 2 to 1.
            CopyArray(array, newArray, index + 1, 0, rows, columns, index, 0);

            return newArray;
        }
        /// <summary>
        /// Removes a column at teh given index.
        /// </summary>
        /// <param name="array">Array to modify.</param>
        /// <param name="index">Index of column to remove.</param>
        /// <returns>Modified array.</returns>
        protected double[,] RemoveColumn(double[,] array, int index)
        {
            int rows = array.GetLength(0);
            int columns = array.GetLength(1);
            // A matrix must keep at least one column.
            if (columns == 1)
                throw new ArgumentException("Can't remove column from vertical vector.");
            if (index < 0 || index >= columns)
                throw new ArgumentException("Invalid index of removing column.");
            double[,] newArray = new double[rows, columns - 1];
            CopyArray(array, newArray, 0, 0, rows, index, 0, 0);
            // Columns after the removed index shift left by one.
            CopyArray(array, newArray, 0, index + 1, rows, columns, 0, index);
            return newArray;
        }
    }
}
