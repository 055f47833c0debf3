using System;
using System.Globalization;
using Reaction_Editor.Properties;

namespace Mehroz
{
    /// <summary>
    /// An exact fraction, always kept reduced with a denominator of zero or more. 0/0 is NaN and
    /// 1/0 and -1/0 are the infinities; any of these as an operand makes the result follow the
    /// double rules.
    /// </summary>
    public struct Fraction : IComparable, IFormattable
    {
        private readonly long _numerator;
        private readonly long _denominator;

        public Fraction(long wholeNumber) : this(wholeNumber, 1) { }

        /// <summary>
        /// Moves any negative sign onto the numerator, then divides both parts by their greatest
        /// common divisor: 6/-4 becomes -6/4 and then -3/2. A zero numerator gives 0/1, because
        /// Gcd(0, d) is d.
        /// </summary>
        private Fraction(long numerator, long denominator)
        {
            if (denominator < 0)
            {
                numerator = -numerator;
                denominator = -denominator;
            }
            // A zero denominator keeps only the sign, so every NaN and infinity has one form.
            if (denominator == 0)
            {
                _numerator = Math.Sign(numerator);
                _denominator = 0;
                return;
            }
            long gcd = Gcd(Math.Abs(numerator), denominator);
            _numerator = numerator / gcd;
            _denominator = denominator / gcd;
        }

        /// <summary>
        /// Euclid's algorithm. The constructor passes a of zero or more and b above zero, so the
        /// result is above zero and its divisions cannot be by zero.
        /// </summary>
        private static long Gcd(long a, long b)
        {
            while (b != 0)
            {
                long t = a % b;
                a = b;
                b = t;
            }
            return a;
        }

        /// <summary>
        /// Turns NaN into 0/0 and an infinity into 1/0 or -1/0; a finite double is refused with
        /// ArgumentException.
        /// </summary>
        private static Fraction FromDouble(double d)
        {
            if (double.IsNaN(d)) return new Fraction(0, 0);
            if (double.IsInfinity(d)) return new Fraction(Math.Sign(d), 0);
            throw new ArgumentException("Only NaN and infinities are taken from double.");
        }

        private bool IsFinite => _denominator != 0;

        /// <summary>
        /// Accepts "n/d" or a whole number "n", each part with an optional sign and surrounding
        /// spaces, e.g. " -1 / 3 ".
        /// </summary>
        public static bool TryParse(string s, out Fraction result)
        {
            // On failure the result is left as zero. Splitting on '/' gives one part for "n" and
            // two for "n/d", and a second '/' makes three and fails. A zero denominator is
            // accepted, so "1/0" reads as positive infinity, "0/0" as NaN, and "4/-6" as -2/3.
            result = new Fraction(0);
            if (s == null) return false;
            var parts = s.Split('/');
            const NumberStyles style = NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
            long numerator, denominator = 1;
            if (parts.Length > 2 || !long.TryParse(parts[0], style, CultureInfo.InvariantCulture, out numerator))
                return false;
            if (parts.Length == 2 && !long.TryParse(parts[1], style, CultureInfo.InvariantCulture, out denominator))
                return false;
            result = new Fraction(numerator, denominator);
            return true;
        }

        public bool IsNaN() => _denominator == 0 && _numerator == 0;
        public bool IsInfinity() => _denominator == 0 && _numerator != 0;
        public bool IsPositiveInfinity() => _denominator == 0 && _numerator > 0;
        public bool IsNegativeInfinity() => _denominator == 0 && _numerator < 0;

        public double ToDouble()
        {
            if (!IsFinite)
                return IsNaN() ? double.NaN : _numerator > 0 ? double.PositiveInfinity : double.NegativeInfinity;
            return (double)_numerator / _denominator;
        }

        public static Fraction operator -(Fraction f) => new Fraction(-f._numerator, f._denominator);

        /// <summary>
        /// Finite sums cross-multiply and the constructor reduces: 1/2 + 1/3 = (3 + 2)/6 = 5/6.
        /// </summary>
        public static Fraction operator +(Fraction a, Fraction b)
        {
            if (!a.IsFinite || !b.IsFinite)
                return FromDouble(a.ToDouble() + b.ToDouble());
            return new Fraction(a._numerator * b._denominator + b._numerator * a._denominator, a._denominator * b._denominator);
        }

        public static Fraction operator -(Fraction a, Fraction b) => a + -b;

        public static Fraction operator *(Fraction a, Fraction b)
        {
            if (!a.IsFinite || !b.IsFinite)
                return FromDouble(a.ToDouble() * b.ToDouble());
            return new Fraction(a._numerator * b._numerator, a._denominator * b._denominator);
        }

        /// <summary>
        /// A finite zero divisor also goes to doubles, so 1/2 / 0 is positive infinity and 0 / 0 is
        /// NaN. Otherwise a negative divisor hands the constructor a negative denominator, which it
        /// moves onto the numerator: 1/2 / -3/4 = 4/-6 = -2/3.
        /// </summary>
        public static Fraction operator /(Fraction a, Fraction b)
        {
            if (!a.IsFinite || !b.IsFinite || b._numerator == 0)
                return FromDouble(a.ToDouble() / b.ToDouble());
            return new Fraction(a._numerator * b._denominator, a._denominator * b._numerator);
        }

        /// <summary>
        /// Takes the sign of the dividend, as double's remainder does: -7/2 % 2 is -3/2.
        /// </summary>
        public static Fraction operator %(Fraction a, Fraction b)
        {
            // Both operands are brought over the common denominator a._denominator *
            // b._denominator, and the remainder is taken between the cross-multiplied numerators:
            // -7/2 % 2 gives -7 % 4 = -3 over 2.
            if (!a.IsFinite || !b.IsFinite || b._numerator == 0)
                return FromDouble(a.ToDouble() % b.ToDouble());
            return new Fraction((a._numerator * b._denominator) % (b._numerator * a._denominator), a._denominator * b._denominator);
        }

        public static bool operator ==(Fraction a, Fraction b)
        {
            // As with double, NaN is unequal to everything, itself included; for every other value
            // the reduced form makes field comparison enough.
            if (a.IsNaN() || b.IsNaN()) return false;
            return a._numerator == b._numerator && a._denominator == b._denominator;
        }

        public static bool operator !=(Fraction a, Fraction b) => !(a == b);

        /// <summary>
        /// Unlike ==, Equals finds NaN equal to NaN, as double.Equals does. It also accepts boxed
        /// long, int, short and byte values, so new Fraction(3).Equals(3) is true.
        /// </summary>
        public override bool Equals(object obj)
        {
            Fraction other;
            if (!TryConvert(obj, out other)) return false;
            return _numerator == other._numerator && _denominator == other._denominator;
        }

        /// <summary>
        /// Equal fractions share one reduced form, so they hash alike.
        /// </summary>
        public override int GetHashCode() => _numerator.GetHashCode() ^ (_denominator.GetHashCode() << 16);

        private static bool TryConvert(object obj, out Fraction f)
        {
            if (obj is Fraction) { f = (Fraction)obj; return true; }
            // Any other type, double included, and null are refused.
            if (obj is long || obj is int || obj is short || obj is byte) { f = new Fraction(Convert.ToInt64(obj)); return true; }
            f = new Fraction(0);
            return false;
        }

        /// <summary>
        /// Orders as double does: NaN is below everything but itself.
        /// </summary>
        public int CompareTo(object obj)
        {
            Fraction other;
            if (!TryConvert(obj, out other))
                throw new ArgumentException(Resources.Fraction_CompareTo_Must_be_convertible_to_Fraction);
            if (!IsFinite || !other.IsFinite)
                return ToDouble().CompareTo(other.ToDouble());
            // Both denominators are positive here, so cross-multiplying keeps the order: 1/3
            // against 1/2 compares 1 * 2 with 1 * 3.
            return (_numerator * other._denominator).CompareTo(other._numerator * _denominator);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (!IsFinite)
                return ToDouble().ToString(format, formatProvider);
            // The format is applied to the numerator and the denominator separately, and a
            // denominator of 1 is left out.
            if (_denominator == 1)
                return _numerator.ToString(format, formatProvider);
            return _numerator.ToString(format, formatProvider) + "/" + _denominator.ToString(format, formatProvider);
        }

        public override string ToString() => ToString(null, CultureInfo.CurrentCulture);
    }
}
