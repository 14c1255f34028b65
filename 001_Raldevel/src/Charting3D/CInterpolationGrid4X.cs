/*
 * Declares the surface grid change callback, the interpolation algorithm choice and the change
 * type. The callback passes the change type, whether a single point changed, and that point's x
 * and y indices.
 */
using System.Windows.Forms;
using DraroVel;

using BaseClasses;
using Raldevel.Curves;

namespace Charting3D 
{
	public delegate void SurfaceGridDataChangedHandler(CSurfaceGridData surfaceGridData, enmSurfaceGridDataChangeType changeType, bool isPointChanged, int xIndex, int yIndex);

	public enum enmInterpolationAlgorithm
	{
		[DisplayName("Bicubic (WebCab)")]
		WebCabAlgorithm,
		[DisplayName("Linear Algorithm")]
		LinearAlgorithm
	};

	public enum enmSurfaceGridDataChangeType
	{
		Add,
		Set,
		Remove,
		Reset
	}
}
