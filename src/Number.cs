/*
 * Holds a number either as an exact Mehroz.Fraction or as a double, boxed in one object field, and
 * picks the form from how the value was made. Whole numbers and text with a slash become
 * fractions, while doubles and other numeric text stay doubles. Binary arithmetic and == keep
 * exact fraction math only when both operands are fractions; a double on either side turns both
 * into doubles and gives a double. The ordering operators go through CompareTo, which also falls
 * back to double comparison for mixed pairs.
 */
using System;
using System.Linq;

namespace Reaction_Editor
{
    public struct Number : IComparable, IFormattable
    {
        public static readonly Number NaN = new Number(double.NaN);
        public static readonly Number PositiveInfinity = new Number(double.PositiveInfinity);
        public static readonly Number NegativeInfinity = new Number(double.NegativeInfinity);

        /// <summary>
        /// Built from a long, so Zero is stored as a fraction and adding it to a fraction keeps the
        /// sum exact; the NaN, infinity, Epsilon and limit values around it are doubles.
        /// </summary>
        public static readonly Number Zero = new Number(0L);
        public static readonly Number Epsilon = new Number(double.Epsilon);
        public static readonly Number MaxValue = new Number(double.MaxValue);
        public static readonly Number MinValue = new Number(double.MinValue);

        /// <summary>
        /// Holds either a Mehroz.Fraction or a double; each member switches on its runtime type
        /// through StorageType.
        /// </summary>
        private object _value;

        public Type StorageType
        {
            get { return Value.GetType(); }
        }

        public object Value
        {
            get { return _value; }
            private set { Value = _value; } 
        }

        /// <summary>
        /// Whole numbers are stored as fractions rather than doubles, so arithmetic among them and
        /// other fractions stays exact.
        /// </summary>
        public Number(long wholeNumber)
        {
            _value = new Mehroz.Fraction(wholeNumber);
        }

        public Number(double floatingPointNumber)
        {
            _value = floatingPointNumber;
        }

        public Number(Mehroz.Fraction fraction)
        {
            _value = fraction;
        }

        public static bool TryParse(string inValue, out Number val)
        {
            double floatVal;
            long intVal;
            // The digit-only test runs on the trimmed text, so a sign, decimal point or exponent
            // skips this branch: "12" becomes the fraction 12, while "-5" and "2.5" fall through
            // to the double branch.
            if (inValue.Trim().Count((c) => c < '0' || c > '9') == 0 && long.TryParse(inValue, out intVal))
            {
                val = new Number(intVal);
                return true;
            }

            Mehroz.Fraction fractionVal;
            // Fraction parsing is tried only when the text has a slash, for example "3/4".
            if (inValue.Contains('/') && Mehroz.Fraction.TryParse(inValue, out fractionVal))
            {
                val = new Number(fractionVal);
                return true;
            }

            // double.TryParse uses the current culture, so the accepted decimal separator follows
            // the machine's settings.
            if (double.TryParse(inValue, out floatVal))
            {
                val = new Number(floatVal);
                return true;
            }

            // An empty or blank string fails all three tries and ends here; val is still set to
            // zero, which ReadSpecies uses as the default charge because it ignores the result.
            val = new Number(0L);
            return false;
        }

        public static Number Parse(string txt)
        {
            Number val;
            if (TryParse(txt, out val))
                return val;
            else
                throw new FormatException(string.Format("Unable to parse {0} to Number.", txt));
        }

        public bool IsNan()
        {
            if (StorageType == typeof(double))
                return double.IsNaN((double)Value);
            else if(StorageType == typeof(Mehroz.Fraction))
                return ((Mehroz.Fraction)Value).IsNaN();
            throw new Exception("Unexpected Execution Flow.");
        }

        public bool IsInfinity()
        {
            if (StorageType == typeof(double))
                return double.IsInfinity((double)Value);
            else if (StorageType == typeof(Mehroz.Fraction))
                return ((Mehroz.Fraction)Value).IsInfinity();
            throw new Exception("Unexpected Execution Flow.");
        }

        public bool IsNegativeInfinity()
        {
            if (StorageType == typeof(double))
                return double.IsNegativeInfinity((double)Value);
            else if (StorageType == typeof(Mehroz.Fraction))
                return ((Mehroz.Fraction)Value).IsNegativeInfinity();
            throw new Exception("Unexpected Execution Flow.");
        }

        public bool IsPositiveInfinity()
        {
            if (StorageType == typeof(double))
                return double.IsPositiveInfinity((double)Value);
            else if (StorageType == typeof(Mehroz.Fraction))
                return ((Mehroz.Fraction)Value).IsPositiveInfinity();
            throw new Exception("Unexpected Execution Flow.");
        }

        #region Operators
        public static implicit operator Number(double value)
        {
            return new Number(value);
        }

        public static implicit operator Number(Mehroz.Fraction value)
        {
            return new Number(value);
        }

        public static implicit operator Number(long value)
        {
            return new Number(value);
        }

        public static explicit operator double(Number value)
        {
            if (value.StorageType == typeof(Mehroz.Fraction))
                return ((Mehroz.Fraction)value.Value).ToDouble();
            else if (value.StorageType == typeof(double))
                return (double)value.Value;
            else
                throw new Exception("Unexpected Execution Flow");
        }

        public static Number operator -(Number left)
        {
            // Negation keeps the storage type, so subtracting one fraction from another stays
            // exact.
            if (left.StorageType == typeof(double))
                return (Number)(-(double)left.Value);
            else if (left.StorageType == typeof(Mehroz.Fraction))
                return (Number)(-(Mehroz.Fraction)left.Value);
            else
                throw new Exception("Unexpected Execution Flow");
        }

        public static Number operator +(Number left, Number right)
        {
            // Example: 1/3 + 1/6 stays a Fraction, while 1/3 + 0.5 converts 1/3 to double and
            // returns a double near 0.8333.
            if( left.StorageType == typeof(Mehroz.Fraction) && right.StorageType == typeof(Mehroz.Fraction))
                return (Number)((Mehroz.Fraction)left.Value + (Mehroz.Fraction)right.Value);
            else 
                return (Number)((double)left + (double)right);

        }

        public static Number operator -(Number left, Number right)
        {
            // Written as left plus negated right, so the storage rules of unary minus and + decide
            // the result type.
            return left + -right;
        }

        public static Number operator *(Number left, Number right)
        {
            if (left.StorageType == typeof(Mehroz.Fraction) && right.StorageType == typeof(Mehroz.Fraction))
                return (Number)((Mehroz.Fraction)left.Value * (Mehroz.Fraction)right.Value);
            else
                return (Number)((double)left * (double)right);
        }

        public static Number operator /(Number left, Number right)
        {
            if (left.StorageType == typeof(Mehroz.Fraction) && right.StorageType == typeof(Mehroz.Fraction))
                return (Number)((Mehroz.Fraction)left.Value / (Mehroz.Fraction)right.Value);
            else
                return (Number)((double)left / (double)right);
        }

        public static Number operator %(Number left, Number right)
        {
            if (left.StorageType == typeof(Mehroz.Fraction) && right.StorageType == typeof(Mehroz.Fraction))
                return (Number) ((Mehroz.Fraction) left.Value % (Mehroz.Fraction) right.Value);
            else
                return (Number) ((double) left % (double) right);
        }

        public static bool operator ==(Number left, Number right)
        {
            if (left.StorageType == typeof(Mehroz.Fraction) && right.StorageType == typeof(Mehroz.Fraction))
                return (Mehroz.Fraction)left.Value == (Mehroz.Fraction)right.Value;
            else
                return (double)left == (double)right;
        }

        public static bool operator !=(Number left, Number right)
        {
            return !(left == right);
        }

        public static bool operator <(Number left, Number right)
        {
            return left.CompareTo(right) < 0;
        }

        public static bool operator >(Number left, Number right)
        {
            return left.CompareTo(right) > 0;
        }

        public static bool operator <=(Number left, Number right)
        {
            return left.CompareTo(right) <= 0;
        }

        public static bool operator >=(Number left, Number right)
        {
            return left.CompareTo(right) >= 0;
        }
        #endregion

        public int CompareTo(object obj)
        {
            // Unwraps a Number argument to its stored object; any other argument is compared as it
            // is.
            object left = obj is Number ? ((Number)obj).Value : obj;
            if (StorageType == typeof(Mehroz.Fraction))
            {
                // A fraction compared with a double is done in double arithmetic: the other value
                // is compared against this one and the sign flipped. Example: this 1/2 and other
                // 0.75 gives 0.75.CompareTo(0.5) = 1, negated to -1, so this is smaller.
                if (left is double)
                    return -((double)left).CompareTo(((Mehroz.Fraction)Value).ToDouble());
                else
                    return ((Mehroz.Fraction)Value).CompareTo(left);
            }
            else if (StorageType == typeof(double))
            {

                if (left is Mehroz.Fraction)
                    left = ((Mehroz.Fraction)left).ToDouble();

                // double.CompareTo(object) throws ArgumentException when the argument is a
                // non-null object other than a double.
                return ((double)Value).CompareTo(left);
            }

            return 0;
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The fraction is cast to IFormattable, so the format string and provider go to the
            // fraction's own formatting.
            if (StorageType == typeof(Mehroz.Fraction))
                return ((IFormattable)Value).ToString(format, formatProvider);
            else if (StorageType == typeof(double))
                return ((double)Value).ToString(format, formatProvider);
            else
                throw new Exception("Unexpected Execution Flow");
        }

        public override bool Equals(object obj)
        {
            object left = obj is Number ? ((Number)obj).Value : obj;
            if (StorageType == typeof (Mehroz.Fraction))
            {
                return ((Mehroz.Fraction) Value).Equals(left);
            }
            else if (StorageType == typeof (double))
            {
                // Fraction arguments are converted so that a double 0.5 equals the fraction 1/2
                // here; double.Equals also counts NaN equal to NaN, unlike ==.
                if (left is Mehroz.Fraction)
                    left = ((Mehroz.Fraction) left).ToDouble();

                return ((double) Value).Equals(left);
            }
            
            return false;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
