/*
 * Two random value generators implement IRandomValueGenerator: one returns strings of random
 * byte-coded characters, the other returns days between two bounds. Next returns the value boxed
 * as object, and GeneratingType names its type. A seeded constructor gives a repeatable sequence,
 * while the parameterless one uses Random's default seed.
 */
using System;
#pragma warning disable 1591
namespace DraroVel.ObjectsComparer
{
    public class CRandomValueGeneratorString : IRandomValueGenerator
    {
        private Random Random_;

        /// <summary>
        /// When FixLength is off, string lengths range from 0 to MaxLength minus 1.
        /// </summary>
        private int MaxLength_ = 15;

        private bool FixLength_ = false;

        public CRandomValueGeneratorString()
        {
            Random_ = new Random();
        }

        public CRandomValueGeneratorString(int seed)
        {
            Random_ = new Random(seed);
        }

        public CRandomValueGeneratorString(int seed,int maxLength,bool fixLength)
            : this(seed)
        {
            MaxLength_ = maxLength;
            FixLength_ = fixLength;
        }

        public CRandomValueGeneratorString(int seed,int maxLength)
            : this(seed)
        {
            MaxLength_ = maxLength;
        }

        private string NextString()
        {
            // Random.Next(n) returns 0 through n minus 1, so with the default 15 the lengths run
            // from 0 to 14 and an empty string can occur. With FixLength set, every string is
            // exactly MaxLength long. A negative MaxLength throws.
            int length = (FixLength) ? MaxLength : Random_.Next(MaxLength);

            string str = "";

            byte[] arrayOfByte = new byte[length];

            for (int index1 = 0; index1 < length; index1++)
            {
                // The upper bound is exclusive, so each byte lies between 30 and 199.
                arrayOfByte[index1] =
                    Convert.ToByte(Random_.Next(30, 200));
            }

            // ASCII decoding replaces bytes above 127 with '?', so the characters come from codes
            // 30 to 127 plus '?'. Codes 30 and 31 are control characters.
            str = System.Text.Encoding.ASCII.GetString(arrayOfByte);

            return str;
        }

        public int MaxLength
        {
            get
            {
                return MaxLength_;
            }
            set
            {
                MaxLength_ = value;
            }
        }

        public bool FixLength
        {
            get
            {
                return FixLength_;
            }
            set
            {
                FixLength_ = value;
            }
        }      

        #region IRandomValueGenerator Members

        public Type GeneratingType
        {
            get
            {
                return typeof(string);
            }
        }

        public object Next()
        {
            return NextString();
        }

        #endregion
    }

    public class CRandomValueGeneratorDate : IRandomValueGenerator
    {
        private Random Random_;

        private DateTime MinDate_ = new DateTime(2000, 1, 1);

        private DateTime MaxDate_ = new DateTime(2006, 12, 31);

        public CRandomValueGeneratorDate()
        {
            Random_ = new Random();
        }

        public CRandomValueGeneratorDate(int seed)
        {
            Random_ = new Random(seed);
        }

        public CRandomValueGeneratorDate(int seed,DateTime minDate,DateTime maxDate)
            :this(seed)
        {
            MinDate_ = minDate;
            MaxDate_ = maxDate;
        }

        public DateTime NextDate(DateTime minimum, DateTime maximum)
        {
            TimeSpan span = maximum - minimum;
            
            // Convert.ToInt32 rounds a fractional day count to the nearest whole number.
            int totalDays = Convert.ToInt32(span.TotalDays);
            // Next(n) gives an offset of 0 through n minus 1 days. A 10-day span yields offsets 0
            // to 9, so maximum itself is never returned. Equal bounds give minimum, and a maximum
            // earlier than minimum throws.
            totalDays = Random_.Next(totalDays);

            // The result keeps the time of day of minimum.
            return minimum + new TimeSpan(totalDays, 0, 0, 0, 0);
        }

        public DateTime NextDate()
        {
            return NextDate(MinDate, MaxDate);
        }

        public DateTime MinDate
        {
            get
            {
                return MinDate_;
            }
            set
            {
                MinDate_ = value;
            }
        }

        public DateTime MaxDate
        {
            get
            {
                return MaxDate_;
            }
            set
            {
                MaxDate_ = value;
            }
        }

        #region IRandomValueGenerator Members

        public Type GeneratingType
        {
            get
            {
                return typeof(System.DateTime);
            }
        }

        public object Next()
        {
            return NextDate();
        }

        #endregion
    }
}
