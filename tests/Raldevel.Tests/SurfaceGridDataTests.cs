using Charting3D;
using Xunit;

namespace Raldevel.Tests
{
    public class SurfaceGridDataTests
    {
        [Fact]
        public void ZValuesMoveWithTheirAxisValue()
        {
            // Z = X + Y on X { 10, 20, 30 } and Y { 1, 2 }; then X 10 becomes 40 and Y 2 becomes 0.5
            CSurfaceGridData grid = new CSurfaceGridData(new[] { 10.0, 20, 30 }, new[] { 1.0, 2 });
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 2; j++)
                    grid[i, j] = grid.XValues[i] + grid.YValues[j];
            grid.SetXValue(0, 40);
            grid.SetYValue(1, 0.5);
            Assert.Equal(new[] { 20.0, 30, 40 }, grid.XValues);
            Assert.Equal(new[] { 0.5, 1 }, grid.YValues);
            Assert.Equal(new double[,] { { 22, 21 }, { 32, 31 }, { 12, 11 } }, (double[,])grid);

            // X { 1, 2, 3, 4 } edited in place to { 3, 4, 2, 1 } with Z = X, then arranged
            CSurfaceGridData cycle = new CSurfaceGridData(new[] { 1.0, 2, 3, 4 }, new[] { 1.0 });
            Assert.Equal(new double[4, 1], (double[,])cycle);
            double[] edited = { 3, 4, 2, 1 };
            for (int i = 0; i < 4; i++)
                cycle[i, 0] = cycle.XValues[i] = edited[i];
            cycle.Arrange();
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, cycle.XValues);
            Assert.Equal(new double[,] { { 1 }, { 2 }, { 3 }, { 4 } }, (double[,])cycle);
        }
    }
}
