using System;
using Statistics;
using Xunit;

namespace Raldevel.Tests
{
    public class StatisticsTests
    {
        [Fact]
        public void MatrixProductAndShapeCheck()
        {
            CMatrix a = new CMatrix(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });
            CMatrix b = new CMatrix(new double[,] { { 7, 8 }, { 9, 10 }, { 11, 12 } });
            CMatrix p = a * b;
            Assert.Equal(58, p[0, 0]);
            Assert.Equal(64, p[0, 1]);
            Assert.Equal(139, p[1, 0]);
            Assert.Equal(154, p[1, 1]);
            Assert.Throws<ArrayTypeMismatchException>(() => a * a);
        }

        [Fact]
        public void CorrelationMatrixFromSampling()
        {
            double[][] sampling = { new double[] { 1, 2, 3, 4 }, new double[] { 2, 4, 6, 8.5 } };
            CCovarianceMatrix cov = CCovarianceMatrix.Calculate(sampling);
            Assert.Equal(1.25, cov[0, 0], 10);
            CCorrelationMatrix corr = cov.CorrelationMatrix;
            Assert.Equal(1, corr[0, 0]);
            Assert.Equal(corr[0, 1], corr[1, 0]);
            Assert.InRange(corr[0, 1], 0.99, 1.0);
        }

        [Fact]
        public void DeterminantNegativeCovarianceAndMovedRowsAndColumns()
        {
            Assert.Equal(-2, new CSquareMatrix(new double[,] { { 1, 2 }, { 3, 4 } }).Determinant(), 10);
            Assert.Equal(25, new CSquareMatrix(new double[,] { { 0, 2, 1 }, { 1, 0, 3 }, { 4, 1, 0 } }).Determinant(), 10);

            CCovarianceMatrix cov = CCovarianceMatrix.Calculate(new[] { new double[] { 1, 3 }, new double[] { 6, 2 } });
            Assert.Equal(-2, cov[0, 1], 10);
            Assert.Equal(-1, cov.CorrelationMatrix[0, 1], 10);

            CMatrix m = new CMatrix(new double[,] { { 1, 2, 3 }, { 4, 5, 6 }, { 7, 8, 9 } });
            m.MatrixVariables.Variables = new[] { "a", "b", "c" };
            m.MoveRow(0, 2);
            m.MoveColumn(2, 0);
            Assert.Equal(new double[,] { { 6, 4, 5 }, { 9, 7, 8 }, { 3, 1, 2 } }, m.Array);
            Assert.Equal(6, m["b", "c"]);
        }
    }
}
