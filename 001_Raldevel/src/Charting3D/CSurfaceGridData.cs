/*
 * Holds a surface as two ascending axis arrays and a Z matrix indexed [X index, Y index]. It
 * notifies the Changed subscribers and the owning surface of changes. Replacing a whole axis only
 * sets a flag, and EnsureZValues later rebuilds Z as zeros on the next indexer access. Adding,
 * removing or setting a single axis value reshapes Z so that existing values stay with their axis
 * values. Bulk operations wrap their work in the LockEvents/UnlockEvents counter so that inner
 * changes raise nothing and a single event follows at the end. The validation constraints require
 * more than one value on each axis and no repeated axis values.
 */
using System;
using System.Collections;
using DraroVel;
using DraroVel.Validation;

namespace Charting3D
{
	[Serializable]
	public class CSurfaceGridData : ICloneable, IValidation
	{
		#region Fields
		
		private double[] XValues_, YValues_;
		/// <summary>
		/// Null until first needed; after EnsureZValues it is sized to the current axis lengths.
		/// </summary>
		private double[,] ZValues_;
		
		private Hashtable Constraints_;
		
		/// <summary>
		/// Owner and change flags are not serialized, so a deserialized grid has no owner and
		/// rebuilds an existing Z matrix only when an axis is set again.
		/// </summary>
		[NonSerialized]
		internal CSurface Owner_;
		/// <summary>
		/// Set when an axis array is replaced, so that EnsureZValues rebuilds that dimension.
		/// </summary>
		[NonSerialized]
		private bool XValuesChanged_ = false,
			YValuesChanged_ = false;
		
		/// <summary>
		/// Nesting depth of LockEvents; events are raised only while it is zero.
		/// </summary>
		[NonSerialized]
		private int EventsLockCounter_ = 0;
		
		/// <summary>
		/// The date flags are only stored and copied by Clone here.
		/// </summary>
		private bool XValuesAsDate_ = false,
			YValuesAsDate_ = false,
			ZValuesAsDate_ = false;
		
		#endregion
		
		#region Constructors & Destructor
		
		public CSurfaceGridData() : this(null, null)
		{}
		
		/// <summary>
		/// Events are locked so that the two axis setters raise no Reset while the object is being
		/// built.
		/// </summary>
		public CSurfaceGridData(double[] xValues, double[] yValues)
		{
			LockEvents();
			
			XValues = xValues;
			YValues = yValues;
			
			UnlockEvents();
		}
		
		#endregion
		
		#region Public members
		
		#region Properties
		
		public double[] XValues
		{
			get
			{ return XValues_; }
			set
			{
				// A null axis becomes an empty array, so the Length checks elsewhere never meet
				// null.
				if (value == null)
					XValues_ = new double[0];
				else
					XValues_ = value;
				
				// Sorting works in place on the array that was passed in, so the caller's array is
				// reordered too.
				Array.Sort(XValues_);
				
				XValuesChanged_ = true;
				OnReset();
			}
		}
		
		/// <summary>
		/// Passes the live field, so the stored array itself is changed and re-sorted.
		/// </summary>
		public void SetXValue(int index, double value)
		{
			SetAxisValue(XValues_, 0, index, value);
		}
		
		public double[] YValues
		{
			get
			{ return YValues_; }
			set
			{
				if (value == null)
					YValues_ = new double[0];
				else
					YValues_ = value;
				
				Array.Sort(YValues_);
				YValuesChanged_ = true;
				OnReset();
			}
		}		
		
		public void SetYValue(int index, double value)
		{
			SetAxisValue(YValues_, 1, index, value);
		}		
		
		public bool XValuesAsDate
		{
			get
			{ return XValuesAsDate_; }
			set
			{ XValuesAsDate_ = value; }
		}
		
		public bool YValuesAsDate
		{
			get
			{ return YValuesAsDate_; }
			set
			{ YValuesAsDate_ = value; }
		}
		
		public bool ZValuesAsDate
		{
			get
			{ return ZValuesAsDate_; }
			set
			{ ZValuesAsDate_ = value; }
		}
		
		/// <summary>
		/// x indexes XValues and y indexes YValues. Even the getter can raise Reset when
		/// EnsureZValues rebuilds Z.
		/// </summary>
		public double this[int x, int y]
		{
			get
			{
				EnsureZValues();
				
				CheckIndexes(x, y);
				
				return ZValues_[x, y];
			}
			set
			{
				EnsureZValues();
				
				CheckIndexes(x, y);
				
				// Writing an equal value raises no event.
				if(ZValues_[x, y] != value)
				{
					ZValues_[x, y] = value;
					OnPointChanged(x, y);
				}
			}
		}
		
		/// <summary>
		/// Empty only when both axes are empty; a grid with one empty axis is not empty but holds
		/// no Z values.
		/// </summary>
		public bool IsEmpty
		{ get { return XValues.Length < 1 && YValues.Length < 1; } }
		
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Points come out in X-major order: with 2 X and 3 Y values, point (i, j) lands at index i
		/// * 3 + j. Events are locked because the indexer may rebuild Z.
		/// </summary>
		public CSurfacePoint[] GetSurfacePoints()
		{
			CSurfacePoint[] sufacePoints = null;
			
			LockEvents();
			try
			{
				sufacePoints = new CSurfacePoint[XValues.Length * YValues.Length];
				
				int index = 0;
				
				for (int i = 0; i < XValues.Length; i++)
				{
					for (int j = 0; j < YValues.Length; j++)
					{
						sufacePoints[index++] = new CSurfacePoint(XValues[i], YValues[j], this[i, j]);
					}
				}
			}
			finally
			{
				UnlockEvents();
			}
			
			return sufacePoints;
		}
		
		/// <summary>
		/// Collects the distinct X and Y values, sets them as the axes and writes each Z at its
		/// sorted position. Cells without a point stay zero, and for a repeated (X, Y) pair the
		/// later point wins. Example: (1,5,a) and (0,5,b) give X {0,1}, Y {5}, Z[0,0]=b and
		/// Z[1,0]=a.
		/// </summary>
		public void SetSurfacePoints(CSurfacePoint[] points)
		{
			if(points == null)
				throw new ArgumentNullException("points");
			
			ArrayList xValues = new ArrayList(points.Length);
			ArrayList yValues = new ArrayList(points.Length);
			
			foreach(CSurfacePoint surfacePoint in points)
			{
				if(!xValues.Contains(surfacePoint.X))
					xValues.Add(surfacePoint.X);
				
				if(!yValues.Contains(surfacePoint.Y))
					yValues.Add(surfacePoint.Y);
			}
			
			xValues.Sort();
			yValues.Sort();
			
			LockEvents();
			try
			{
				// Replacing the axes sets the change flags, so the first indexer write below
				// rebuilds Z as zeros at the new size.
				XValues = (double[])xValues.ToArray(typeof(double));
				YValues = (double[])yValues.ToArray(typeof(double));
				
				foreach(CSurfacePoint surfacePoint in points)
				{
					// The ArrayLists are sorted the same way as the axis arrays, so their indexes
					// match.
					this[xValues.IndexOf(surfacePoint.X), yValues.IndexOf(surfacePoint.Y)] = surfacePoint.Z;
				}
			}
			finally
			{
				UnlockEvents();
			}
			// A single Reset for the whole load, raised after the lock is released.
			OnReset();
		}
		public event SurfaceGridDataChangedHandler Changed;
		
		protected internal virtual void OnReset()
		{
			if (!EventsIsLocked)
			{
				SurfaceGridDataChangedHandler ch = Changed;
				if (ch != null)
				{
					// -2 is passed wherever an index does not apply; Reset passes it for both
					// indexes.
					ch(this, enmSurfaceGridDataChangeType.Reset, false, -2, -2);
				}
				if (Owner_ != null)
				{
					Owner_.OnSurfaceDataChanged();
				}
			}
		}
		
		protected internal virtual void OnPointChanged(int xIndex, int yIndex)
		{
			if (!EventsIsLocked)
			{
				SurfaceGridDataChangedHandler ch = Changed;
				if (ch != null)
				{
					// The third argument is true only for single point Set events.
					ch(this, enmSurfaceGridDataChangeType.Set, true, xIndex, yIndex);
				}
				if (Owner_ != null)
				{
					Owner_.OnSurfaceDataChanged();
				}
			}
		}
		
		protected internal virtual void OnChanged(enmSurfaceGridDataChangeType changeType, int xIndex, int yIndex)
		{
			if (!EventsIsLocked)
			{
				SurfaceGridDataChangedHandler ch = Changed;
				if (ch != null)
				{
					ch(this, changeType, false, xIndex, yIndex);
				}
				if (Owner_ != null)
				{
					Owner_.OnSurfaceDataChanged();
				}
			}
		}
		
		/// <summary>
		/// Inserts x before the first existing value it does not exceed, so an equal value goes
		/// ahead of its duplicate. Example: X {1,3,5} and x = 3 give index 1 and X {1,3,3,5}; old
		/// rows 1 and 2 move to 2 and 3, and the new row 1 is zero. Z is reshaped only when it
		/// exists and both axes are non-empty.
		/// </summary>
		public void AddXValue(double x)
		{
			LockEvents();
			int arrangedIndex = 0;
			try
			{
				for (; arrangedIndex < XValues.Length; arrangedIndex++)
				{
					// This holds exactly when x <= XValues[arrangedIndex].
					if (Math.Min(x, XValues[arrangedIndex]) == x)
					{
						break;
					}
				}
				double[] xValues = new double[XValues.Length + 1];
				for (int i = 0; i < XValues.Length; i++)
					xValues[i < arrangedIndex ? i : i + 1] = XValues[i];
				xValues[arrangedIndex] = x;
				if (ZValues_ != null && XValues.Length > 0 && YValues.Length > 0)
				{
					double[,] zValues = new double[xValues.Length, YValues.Length];
					for (int i = 0; i < XValues.Length; i++)
					{
						int newIndex = i < arrangedIndex ? i : i + 1;
						for (int j = 0; j < YValues.Length; j++)
							zValues[newIndex, j] = ZValues_[i, j];
					}
					ZValues_ = zValues;
				}
				XValues_ = xValues;
			}
			finally
			{
				UnlockEvents();
			}
			// Raised after this method's own unlock, so only an outer lock can suppress it.
			OnChanged(enmSurfaceGridDataChangeType.Add, arrangedIndex, -2);
		}
		
		/// <summary>
		/// Same as AddXValue, but a zero column of Z is inserted at the new Y position.
		/// </summary>
		public void AddYValue(double y)
		{
			LockEvents();
			
			int arrangedIndex = 0;
			
			try
			{
				for (; arrangedIndex < YValues.Length; arrangedIndex++)
					if (Math.Min(y, YValues[arrangedIndex]) == y)
						break;
				
				double[] yValues = new double[YValues.Length + 1];
				
				for (int i = 0; i < YValues.Length; i++)
					yValues[i < arrangedIndex ? i : i + 1] = YValues[i];
				
				yValues[arrangedIndex] = y;
				
				if (ZValues_ != null && XValues.Length > 0 && YValues.Length > 0)
				{
					double[,] zValues = new double[XValues.Length, yValues.Length];
					
					for (int i = 0; i < XValues.Length; i++)
					{
						for (int j = 0; j < YValues.Length; j++)
							zValues[i, j < arrangedIndex ? j : j + 1] = ZValues_[i, j];
					}
					ZValues_ = zValues;
				}
				YValues_ = yValues;
			}
			finally
			{
				UnlockEvents();
			}
			OnChanged(enmSurfaceGridDataChangeType.Add, -2, arrangedIndex);
		}
		
		/// <summary>
		/// Validates the index before locking. Later rows move up by one: removing index 1 of four
		/// rows keeps old rows 0, 2 and 3.
		/// </summary>
		public void RemoveFromX(int index)
		{
			CheckIndex(index, "index", XValues.Length);
			
			LockEvents();
			
			try
			{
				ArrayList xValues = new ArrayList(XValues);
				xValues.RemoveAt(index);
				
				if (ZValues_ != null && xValues.Count > 0 && YValues.Length > 0)
				{
					double[,] zValues = new double[xValues.Count, YValues.Length];
					for (int i = 0; i < xValues.Count; i++)
					{
						int oldIndex = i < index ? i : i + 1;
						for (int j = 0; j < YValues.Length; j++)
							zValues[i, j] = ZValues_[oldIndex, j];
					}
					ZValues_ = zValues;
				}
				XValues_ = (double[])xValues.ToArray(typeof(double));
			}
			finally
			{
				UnlockEvents();
			}
			OnChanged(enmSurfaceGridDataChangeType.Remove, index, -2);
		}
		
		/// <summary>
		/// Same as RemoveFromX for Y; columns after index move left by one.
		/// </summary>
		public void RemoveFromY(int index)
		{
			CheckIndex(index, "index", YValues.Length);
			
			LockEvents();
			
			try
			{
				ArrayList yValues = new ArrayList(YValues);
				yValues.RemoveAt(index);
				
				if (ZValues_ != null && yValues.Count > 0 && XValues.Length > 0)
				{
					double[,] zValues = new double[XValues.Length, yValues.Count];
					
					for (int i = 0; i < XValues.Length; i++)
					{
						for (int j = 0; j < yValues.Count; j++)
							zValues[i, j] = ZValues_[i, j < index ? j : j + 1];
					}
					ZValues_ = zValues;
				}
				YValues_ = (double[])yValues.ToArray(typeof(double));
			}
			finally
			{
				UnlockEvents();
			}
			OnChanged(enmSurfaceGridDataChangeType.Remove, -2, index);
		}
		
		/// <summary>
		/// Sorts both axis arrays in place and applies the same swaps to the rows and columns of Z,
		/// so each Z value stays with its axis values. It does nothing unless Z exists and the grid
		/// is non-empty, and it raises Reset only if some swap happened.
		/// </summary>
		public void Arrange()
		{
			LockEvents();
			
			bool reset = false;
			
			try
			{
				if (ZValues_ != null && !IsEmpty)
				{
					Hashtable swapTable = GetSwapTable(XValues);
					reset = swapTable.Count > 0;
					
					int oldIndex = -1,
						newIndex = -1;
					
					// Pairs are applied in ascending key order, which together restore the full
					// permutation.
					while (GetNextSwapPair(swapTable, ref oldIndex, ref newIndex))
					{
						for (int j = 0; j < YValues.Length; j++)
						{
							double z = ZValues_[oldIndex, j];
							ZValues_[oldIndex, j] = ZValues_[newIndex, j];
							ZValues_[newIndex, j] = z;
						}
					}
					
					swapTable = GetSwapTable(YValues);
					reset = reset || swapTable.Count > 0;
					
					oldIndex = -1;
					newIndex = -1;
					
					while(GetNextSwapPair(swapTable, ref oldIndex, ref newIndex))
					{
						for(int i = 0; i < XValues.Length; i++)
						{
							double z = ZValues_[i, oldIndex];
							ZValues_[i, oldIndex] = ZValues_[i, newIndex];
							ZValues_[i, newIndex] = z;
						}
					}
				}
			}
			finally
			{
				UnlockEvents();
			}
			if(reset)
				OnReset();
		}
		
		/// <summary>
		/// Bounds are inclusive. Arrange runs first so that the values in range form one contiguous
		/// index span. Example: X {0,1,2,3} with range [0.5, 2.5] keeps rows 1 and 2 as the new
		/// rows 0 and 1. The new grid has copies of the Z values, and an empty grid is returned
		/// when either axis has no value in range.
		/// </summary>
		public CSurfaceGridData GetSubGrid(double xMinimum, double xMaximum, double yMinimum, double yMaximum)
		{
			// Equal bounds are rejected as well.
			if(xMaximum <= xMinimum || yMaximum <= yMinimum)
				throw new ArgumentException("Value of a minimum is more or equally than value of a maximum of a surface.");
			
			CSurfaceGridData gridData = null;
			
			if(!IsEmpty)
			{
				LockEvents();
				try
				{
					Arrange();
					
					ArrayList xValues = new ArrayList(XValues.Length);
					for(int i = 0; i < XValues.Length; i++)
					{
						double value = XValues[i];
						
						if(value >= xMinimum && value <= xMaximum)
							xValues.Add(value);
					}
					
					ArrayList yValues = new ArrayList(YValues.Length);
					for(int i = 0; i < YValues.Length; i++)
					{
						double value = YValues[i];
						
						if(value >= yMinimum && value <= yMaximum)
							yValues.Add(value);
					}
					
					if(xValues.Count > 0 && yValues.Count > 0)
					{
						CSurfaceGridData resultGridData = new CSurfaceGridData(
							(double[])xValues.ToArray(typeof(double)),
							(double[])yValues.ToArray(typeof(double)));
						
						IList allXValues = XValues;
						IList allYValues = YValues;
						
						int
							xIndexStart = allXValues.IndexOf(xValues[0]),
							xIndexEnd = allXValues.IndexOf(xValues[xValues.Count - 1]),
							yIndexStart = allYValues.IndexOf(yValues[0]),
							yIndexEnd = allYValues.IndexOf(yValues[yValues.Count - 1]);
						
						for(int i = xIndexStart; i <= xIndexEnd; i++)
						{
							for(int j = yIndexStart; j <= yIndexEnd; j++)
							{
								resultGridData[i - xIndexStart, j - yIndexStart] = this[i, j];
							}
						}
						gridData = resultGridData;
					}
				}
				finally
				{
					UnlockEvents();
				}
			}
			
			return gridData == null ? new CSurfaceGridData() : gridData;
		}
		
		/// <summary>
		/// Delegates to the shared CInterpolationCalculation instance with this grid.
		/// </summary>
		public double Interpolate(double x, double y)
		{
			double z = CInterpolationCalculation.Instance.CalculateInterpolatedValue(x, y, this);
			
			return z;
		}
		
		/// <summary>
		/// LockEvents and UnlockEvents must be paired; UnlockEvents never takes the counter below
		/// zero.
		/// </summary>
		protected internal void LockEvents()
		{ EventsLockCounter_++; }
		
		protected internal void UnlockEvents()
		{
			if(EventsLockCounter_ > 0)
				EventsLockCounter_--;
		}
		
		#endregion
		
		#endregion
		
		#region Pridate members
		#region Properties
		
		protected internal bool EventsIsLocked
		{ get { return EventsLockCounter_ > 0; } }
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Sets one value of an axis and sorts it. The old positions are sorted along with the
		/// axis, so the Z values of its dimension (0: rows of X, 1: columns of Y) follow their
		/// axis value.
		/// </summary>
		private void SetAxisValue(double[] axis, int dimension, int index, double value)
		{
			// oldIndexes records where each position came from; Array.Sort(keys, items) reorders
			// it together with the axis. Example: axis {1,2,3} with index 0 set to 5 sorts to
			// {2,3,5} with oldIndexes {1,2,0}, so new row 0 takes old row 1.
			int[] oldIndexes = new int[axis.Length];
			for (int k = 0; k < oldIndexes.Length; k++)
				oldIndexes[k] = k;
			axis[index] = value;
			Array.Sort(axis, oldIndexes);
			// Z is permuted only when its size along that dimension matches the axis length.
			if (ZValues_ != null && ZValues_.GetLength(dimension) == oldIndexes.Length)
			{
				double[,] zValues = new double[ZValues_.GetLength(0), ZValues_.GetLength(1)];
				for (int i = 0; i < zValues.GetLength(0); i++)
					for (int j = 0; j < zValues.GetLength(1); j++)
						zValues[i, j] = dimension == 0 ? ZValues_[oldIndexes[i], j] : ZValues_[i, oldIndexes[j]];
				ZValues_ = zValues;
			}
			OnReset();
		}
		
		/// <summary>
		/// Rebuilds Z at the current axis lengths when an axis was replaced or Z was never built;
		/// all Z values are reset to zero and a Reset is raised.
		/// </summary>
		private void EnsureZValues()
		{
			// The dimension that was not replaced keeps its size from the old Z, but every value
			// is zeroed. Example: a 3x4 Z with X replaced by 5 values becomes a 5x4 matrix of
			// zeros.
			if(XValuesChanged_ || YValuesChanged_ || ZValues_ == null)
			{
				int xLength = XValues.Length,
					yLength = YValues.Length;
				
				if(ZValues_ != null)
				{
					xLength = XValuesChanged_ ? xLength : ZValues_.GetLength(0);
					yLength = YValuesChanged_ ? yLength : ZValues_.GetLength(1);
				}
				
				ZValues_ = new double[xLength, yLength];
				ZValues_.Initialize();
				
				XValuesChanged_ = false;
				YValuesChanged_ = false;
				
				OnReset();
			}
		}
		
		private void CheckIndexes(int x, int y)
		{
			CheckIndex(x, "x", XValues.Length);
			CheckIndex(y, "y", YValues.Length);
		}
		
		/// <summary>
		/// Valid indexes are 0 to value - 1, so a zero length rejects every index.
		/// </summary>
		private void CheckIndex(int index, string paramName, int value)
		{
			if(index < 0)
				throw new ArgumentOutOfRangeException(paramName, index, "Argument less than zero.");
			
			if(index >= value)
				throw new ArgumentOutOfRangeException(paramName, index, "Argument greater or equal than value '" + value.ToString() + "'.");
		}
		
		/// <summary>
		/// Maps each position to the position it is swapped with; applying the swaps in ascending
		/// key order sorts the values.
		/// </summary>
		private static Hashtable GetSwapTable(double[] array)
		{
			// Example: {3,1,2} sorts to {1,2,3}. At i = 0 the 1 is found at 1 and swapped, giving
			// {1,3,2} and entry 0→1. At i = 1 the 2 is found at 2, giving entry 1→2. Applying
			// these in order restores the sorted order.
			Hashtable swapTable = new Hashtable(array.Length);
			
			ArrayList sortedList = new ArrayList(array);
			// Sorts the passed array in place; sortedList starts in the pre-sort order despite its
			// name.
			Array.Sort(array);
			
			for(int i = 0; i < sortedList.Count; i++)
			{
				// Compares boxed doubles by value.
				if(!object.Equals(sortedList[i], array[i]))
				{
					int index = sortedList.IndexOf(array[i], i + 1);
					
					object value = sortedList[i];
					sortedList[i] = sortedList[index];
					sortedList[index] = value;
					
					swapTable.Add(i, index);
				}
			}
			
			return swapTable;
		}
		
		/// <summary>
		/// Hashtable order is unspecified, so each call scans for the smallest key, returns that
		/// pair, removes it, and returns false once the table is empty.
		/// </summary>
		private static bool GetNextSwapPair(Hashtable swapTable, ref int oldIndex, ref int newIndex)
		{
			bool success = false;
			
			oldIndex = -1;
			newIndex = -1;
			
			if(swapTable.Count > 0)
			{
				foreach(DictionaryEntry entry in swapTable)
				{
					if(oldIndex == -1 || (int)(entry.Key) < oldIndex)
					{
						oldIndex = (int)(entry.Key);
						newIndex = (int)(entry.Value);
					}
					success = true;
				}
				
				swapTable.Remove(oldIndex);
			}
			
			return success;
		}		
		
		#endregion
		
		#endregion
		
		#region Operators
		
		/// <summary>
		/// Returns a copy of Z, so changes to the result do not reach the grid. Null converts to
		/// null and an empty grid to a 0x0 array. The conversion can rebuild Z and raise Reset.
		/// </summary>
		public static implicit operator double[,](CSurfaceGridData gridData)
		{
			double[,] zValues = null;
			
			if(gridData != null)
			{
				if(gridData.IsEmpty)
					zValues = new double[0,0];
				else
				{
					gridData.EnsureZValues();
					zValues = (double[,])(gridData.ZValues_.Clone());
				}
			}
			
			return zValues;
		}
		
		#endregion
		
		#region ICloneable implementation
		
		/// <summary>
		/// Copies the arrays, the change flags and the date flags. The copy has no subscribers, no
		/// owner, cached constraints built afresh, and an unlocked event counter.
		/// </summary>
		public object Clone()
		{
			CSurfaceGridData gridData = new CSurfaceGridData();
			
			if(XValues_ != null)
				gridData.XValues_ = (double[])XValues_.Clone();
			
			if(YValues_ != null)
				gridData.YValues_ = (double[])YValues_.Clone();
			
			if(ZValues_ != null)
				gridData.ZValues_ = (double[,])ZValues_.Clone();
			
			gridData.XValuesChanged_ = XValuesChanged_;
			gridData.YValuesChanged_ = YValuesChanged_;
			
			gridData.XValuesAsDate_ = XValuesAsDate_;
			gridData.YValuesAsDate_ = YValuesAsDate_;
			gridData.ZValuesAsDate_ = ZValuesAsDate_;
			
			return gridData;
		}
		
		#endregion
		#region IValidation implementation
		
		public bool HasDuplicateRowsOrColumns
		{
			get
			{
				bool hasDuplicates = false;
				
				if(!IsEmpty)
				{
					hasDuplicates = ContainsDuplicateValues(XValues) || ContainsDuplicateValues(YValues);
				}
				return hasDuplicates;
			}
		}
		
		/// <summary>
		/// Compares each value's first and last index, stopping at the first repeat; the last
		/// element needs no check of its own because any duplicate of it is found earlier.
		/// </summary>
		private bool ContainsDuplicateValues(double[] array)
		{
			bool hasDuplicates = false;
			
			if(array.Length > 1)
			{
				for(int i = 0; i < array.Length - 1 && !hasDuplicates; i++)
				{
					int
						fistIndex = Array.IndexOf(array, array[i]),
						lastIndex = Array.LastIndexOf(array, array[i]);
					
					hasDuplicates = fistIndex != lastIndex && fistIndex != -1 && lastIndex != -1;
				}
			}
			
			return hasDuplicates;
		}
		
		/// <summary>
		/// The two-argument Validate skips CConstraintManual entries.
		/// </summary>
		public CValidationResults Validate()
		{
			CValidationResults validationResults = CValidationResults.Validate(Constraints, this);
			return validationResults;
		}
		
		public bool IsValid
		{
			get
			{
				return Validate().IsValid;
			}
		}
		
		/// <summary>
		/// Built once on first access. It checks XValues.Length &gt; 1, YValues.Length &gt; 1 and
		/// HasDuplicateRowsOrColumns == false.
		/// </summary>
		public IDictionary Constraints
		{
			get
			{
				if(Constraints_ == null)
				{
					Constraints_ = new Hashtable();
					
					Constraints_.Add("XValueMoreThanOne", new CConstraintWithDescription(
						"XValues.Length",
						1,
						enmOperators.Greater,
						"Insufficiently given. It is necessary that on axes was at least two points."));
					
					Constraints_.Add("YValueMoreThanOne", new CConstraintWithDescription(
						"YValues.Length",
						1,
						enmOperators.Greater,
						"Insufficiently given. It is necessary that on axes was at least two points."));
					
					Constraints_.Add("DuplicateRowOrColumn", new CConstraintWithDescription(
						"HasDuplicateRowsOrColumns",
						false,
						enmOperators.Equal,
						"The data in columns or rows headings are duplicated."));
				}
				
				return Constraints_;
			}
		}

		/// <summary>
		/// Always reports its fixed description, whatever property information is passed.
		/// </summary>
		private class CConstraintWithDescription : CConstraintComparer
		{
			private string Description_;
			
			public CConstraintWithDescription(string memberPath, object value, enmOperators operation, string description)
				: base(memberPath, value, operation)
			{
				Description_ = description;
			}

			public override string GetDescription(Settings.CPropertyInfoCollection propertiesInfo)
			{
				return Description_;
			}
		}
		
		#endregion
	}
}
