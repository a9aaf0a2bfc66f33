/*
 * Int keeps an int only in encoded form, produced by ExMethod.Encrypt and read back through
 * ExMethod.Decrypt on every access. Implicit conversions both ways let it be used like an int, as
 * in LevelStatistic's counter map. Every arithmetic operator decodes its operands, computes on
 * plain ints and wraps the result in a new Int.
 */
namespace Io
{
    public struct Int
    {
        private int falseValue;

        private Int(int _trueValue)
        {
            // A struct constructor must assign every field before it may call a property setter,
            // so falseValue is set first and then overwritten by the encoding setter.
            falseValue = 0;
            trueValue = _trueValue;
        }

        private int trueValue
        {
            get
            {
                return ExMethod.Decrypt(falseValue);
            }
            set
            {
                falseValue = ExMethod.Encrypt(value);
            }
        }

        /// <summary>
        /// Each read builds a new encoded value.
        /// </summary>
        public static Int One
        {
            get
            {
                return new Int(1);
            }
        }

        public static Int Zero
        {
            get
            {
                return new Int(0);
            }
        }

        public override string ToString()
        {
            return trueValue.ToString();
        }
        /// <summary>
        /// The hash is taken from the decoded value.
        /// </summary>
        public override int GetHashCode()
        {
            return trueValue.GetHashCode();
        }

        public static implicit operator int(Int _src)
        {
            return _src.trueValue;
        }

        public static implicit operator Int(int _src)
        {
            return new Int(_src);
        }

        public static Int operator +(Int _src, int _delta)
        {
            return new Int(_src.trueValue + _delta);
        }
        public static Int operator +(Int _src, Int _delta)
        {
            return new Int(_src.trueValue + _delta.trueValue);
        }

        /// <summary>
        /// The struct arrives as a copy, so assigning to _src has no outside effect; the returned
        /// Int is what replaces the variable.
        /// </summary>
        public static Int operator ++(Int _src)
        {
            return new Int(_src.trueValue = _src.trueValue + 1);
        }
        public static Int operator -(Int _src, int _delta)
        {
            return new Int(_src.trueValue - _delta);
        }
        public static Int operator -(Int _src, Int _delta)
        {
            return new Int(_src.trueValue - _delta.trueValue);
        }

        public static Int operator --(Int _src)
        {
            return new Int(_src.trueValue = _src.trueValue - 1);
        }
    }
}
