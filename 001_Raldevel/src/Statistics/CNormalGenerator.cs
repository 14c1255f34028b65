/*
 * Draws random vectors from a multivariate normal distribution. The covariance matrix is factored
 * once into a root matrix A. Each vector is A times a column of independent standard normals, plus
 * the expected vector. Standard normals come from a delegate that can be replaced. By default it
 * is RandomStandardNormal, which sums twelve uniforms from a Random shared by all instances.
 */
using System;

namespace Statistics
{
    public class CNormalGenerator
    {
        private CCovarianceMatrix CovarianceMatrix_;
        private CVector ExpectedVector_;
        private CSquareMatrix AMatrix_;

        public CNormalGenerator()
        {
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="covarianceMatrix">Input covariance matrix.</param>
        public CNormalGenerator(CCovarianceMatrix covarianceMatrix, CVector expectedVector)
        {
            CovarianceMatrix_ = covarianceMatrix;
            ExpectedVector_ = expectedVector;
            // A horizontal expected vector is turned into a column so that it can be added to the
            // column product.
            if(ExpectedVector_.IsHorizontal)
                ExpectedVector_ = ExpectedVector_.Transpose();
            AMatrix_ = CovarianceMatrix_.Root(false);//square root of a matrix
            // The constructor throws when Root returns null instead of a root matrix.
            if(AMatrix_ == null)
                throw new ArgumentException("Cannot create CNormalGenerator object. Check covariance matrix for positive semidefiniteness.");
            // The delegate is bound to this instance's virtual method, so an override in a
            // subclass is the one used.
            RandStNorm_ = new RandomStandardNormalDelegate(RandomStandardNormal);

        }
        public CNormalGenerator(CCovarianceMatrix covarianceMatrix)
            : this(covarianceMatrix, new CVector(new double[covarianceMatrix.RowsCount], false))
        {
        }
        public CCovarianceMatrix CovarianceMatrix
        {
            get { return CovarianceMatrix_; }
        }
        public CSquareMatrix AMatrix
        {
            get { return AMatrix_; }
        }
        public int Count
        {
            get { return CovarianceMatrix_.RowsCount; }
        }
        /// <summary>
        /// Generate a vector of random variables based on the covariacne matrix.
        /// The covariance matrix is decomposed using the root function.
        /// </summary>
        /// <returns>The random vector</returns>
        public CVector RandomVector()
        {
            CVector rndVector = new CVector(Count, 1);
            for (int i = 0; i < Count; i++)
                rndVector[i,0] = RandStNorm_.Invoke();
            // Example: A = [[1,0],[0.5,2]], normals (0.3,-1) and mean (1,1) give (1.3, 0.15-2+1) =
            // (1.3, -0.85).
            return new CVector(((CMatrix)AMatrix_*(CMatrix)rndVector+(CMatrix)ExpectedVector_).Array);
        }
        public delegate double RandomStandardNormalDelegate();
        protected RandomStandardNormalDelegate RandStNorm_;
        /// <summary>
        /// Static, so setting Random on any instance changes the source for every instance.
        /// </summary>
        private static Random Random_=new Random();
        public Random Random
        {
            get { return CNormalGenerator.Random_; }
            set { CNormalGenerator.Random_ = value; }
        }
        public RandomStandardNormalDelegate RandomStandardNormalFunction
        {
            get { return RandStNorm_; }
            set { RandStNorm_ = value; }
        }
        public virtual double RandomStandardNormal()
        {
            double sum = 0;
            for (int i = 0; i < 12; i++)
                sum += Random.NextDouble();
            // Twelve uniforms on [0,1) sum to a value with mean 6 and variance 12·(1/12) = 1.
            // Subtracting 6 gives an approximate standard normal confined to [-6, 6]. Dividing by
            // Math.Sqrt(1) leaves the value unchanged.
            return (sum - 6.0)/Math.Sqrt(1);
        }
    }
}
