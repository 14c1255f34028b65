/*
 * Random value generators. The double generator spreads Random.NextDouble over a configurable
 * range, and CRandom is a lazily created holder that gives one shared generator per value type.
 * CRandom builds each generator with its parameterless constructor on first access, so those
 * shared generators are unseeded and use the default range.
 */
using System;

namespace DraroVel.ObjectsComparer
{
    public class CRandomValueGeneratorDouble : IRandomValueGenerator
    {
        /// <summary>
        /// Each instance owns its own generator, so creating another generator does not change
        /// the sequence of this one.
        /// </summary>
        private Random Random_;
        /// <summary>
        /// The default range runs from 0 up to double.MaxValue.
        /// </summary>
        private double MinValue_ = 0;
        private double MaxValue_ = double.MaxValue;

        public CRandomValueGeneratorDouble()
        {
            Random_ = new Random();
        }

        /// <summary>
        /// The same seed reproduces the same sequence.
        /// </summary>
        public CRandomValueGeneratorDouble(int seed)
        {
            Random_ = new Random(seed);
        }

        public CRandomValueGeneratorDouble(int seed, double minValue, double maxValue)
            : this(seed)
        {
            MinValue_ = minValue;
            MaxValue_ = maxValue;
        }

        /// <summary>
        /// Leaves the minimum at 0.
        /// </summary>
        public CRandomValueGeneratorDouble(int seed, double maxValue) 
            : this(seed)
        {
            MaxValue_ = maxValue;
        }

        /// <summary>
        /// Scales a raw value in [0, 1) onto the span, so minimum 10, maximum 20 and a raw 0.25
        /// give 12.5. A minimum above the maximum puts results between the two in reverse. If
        /// maximum - minimum overflows, as with -double.MaxValue to double.MaxValue, the span
        /// becomes infinity and so does the result.
        /// </summary>
        public double NextDouble(double minimum, double maximum)
        {
            double mask = (maximum - minimum);
            double rndDoub = Random_.NextDouble();
            double res = rndDoub * mask + minimum;
            return res;
        }

        public double NextDouble()
        {
            return this.NextDouble(MinValue, MaxValue);
        }

        #region IRandomValueGenerator Members

        public double MinValue { get { return MinValue_; } set { MinValue_ = value; } }

        public double MaxValue { get { return MaxValue_; } set { MaxValue_ = value; } }

        public Type GeneratingType 
        { 
            get 
            {
                return typeof(double); 
            } 
        }

        /// <summary>
        /// Boxes the double for callers using the non-generic interface.
        /// </summary>
        public object Next()
        {
            return this.NextDouble();
        }

        

        #endregion
    }

    public class CRandom
    {
        /// <summary>
        /// Created on the first read of Instance.
        /// </summary>
        private static CRandom Instance_;

        private CRandomValueGeneratorBool Bool_;
        private CRandomValueGeneratorDate Date_;
        private CRandomValueGeneratorDouble Double_;
        private CRandomValueGeneratorInt32 Int_;

        public CRandom()
        { }

        public static CRandom Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CRandom();
                return Instance_;
            }
        }

        /// <summary>
        /// Each generator property creates its generator on first read and returns that same one
        /// afterwards.
        /// </summary>
        public CRandomValueGeneratorBool Bool
        {
            get
            {
                if (Bool_ == null)
                    Bool_ = new CRandomValueGeneratorBool();
                return Bool_;
            }
        }

        public CRandomValueGeneratorDate Date
        {
            get
            {
                if (Date_ == null)
                    Date_ = new CRandomValueGeneratorDate();
                return Date_;
            }
        }

        public CRandomValueGeneratorDouble Double
        {
            get
            {
                if (Double_ == null)
                    Double_ = new CRandomValueGeneratorDouble();
                return Double_;
            }
        }

        public CRandomValueGeneratorInt32 Int
        {
            get
            {
                if (Int_ == null)
                    Int_ = new CRandomValueGeneratorInt32();
                return Int_;
            }
        }
    }
}
