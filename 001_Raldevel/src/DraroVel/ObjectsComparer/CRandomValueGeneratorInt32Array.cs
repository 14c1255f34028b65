/*
 * Produces int arrays of a set length, filling each element from a seeded Int32 generator.
 */
using System;
using DraroVel.ObjectsComparer;

namespace DraroVel.ObjectsComparer
{
    public class CRandomValueGeneratorInt32Array : IRandomValueGenerator
    {
        private CRandomValueGeneratorInt32 Int32Generator_;
        /// <summary>
        /// The default is 10 elements. A length of 0 yields an empty array, and a negative value
        /// makes the array allocation throw.
        /// </summary>
        private int Length_ = 10;

        public CRandomValueGeneratorInt32Array(int seed)
        {
            Int32Generator_ = new CRandomValueGeneratorInt32(seed);
        }

        public int Length
        {
            get
            {
                return Length_;
            }

            set
            {
                Length_ = value;
            }
        }

        public CRandomValueGeneratorInt32 Int32Generator
        {
            get
            {
                return Int32Generator_;
            }

            set
            {
                Int32Generator_ = value;
            }
        }

        #region IRandomValueGenerator Members

        public Type GeneratingType
        {
            get
            {
                return typeof(int[]);
            }
        }

        public object Next()
        {
            int[] result = new int[Length];

            for (int i = 0; i < Length; i++)
                result[i] = (int)Int32Generator.Next();

            return result;
        }

        #endregion
    }
}
