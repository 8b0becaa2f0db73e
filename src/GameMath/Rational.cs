/*
 * Represents a fraction as two longs and does multiply, divide and add by working on numerators
 * and denominators, reducing results by their greatest common divisor. Every constructor calls
 * Constrain, which shrinks both parts by a shared factor once either nears the long range.
 * ToRational builds a fraction close to a double by expanding it as a continued fraction. The
 * expansion gets one level deeper on each try until the fraction is within the given precision.
 */
using System;

namespace Dorlezo.GameMath
{
    public class Rational
    {
        /// <summary>
        /// The larger of numerator and denominator is kept below this where the value allows; see
        /// Constrain.
        /// </summary>
        private const long MAX_SIZE = 922337203685477L;
        /// <summary>
        /// 0/1. It is the starting point of ToRational's search.
        /// </summary>
        public static readonly Rational Zero = new Rational(0, 1);

        public Rational(Rational rational)
        {
            Numerator = rational.Numerator;
            Denominator = rational.Denominator;
            Constrain();
        }

        public Rational(long numerator, long denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
            Constrain();
        }

        /// <summary>
        /// Example: numerator 3 with denominator 2/5 gives 3/1 * 5/2 = 15/2.
        /// </summary>
        public Rational(long numerator, Rational denominator)
        {
            Rational quotient = new Rational(numerator, 1) / denominator;
            Numerator = quotient.Numerator;
            Denominator = quotient.Denominator;
            Constrain();
        }

        public long Numerator { get; private set; }
        public long Denominator { get; private set; }

        /// <summary>
        /// Both parts are divided by the same integer, which keeps the ratio close. Example: max =
        /// 2 * MAX_SIZE gives quot 2, so both are halved. Truncation makes the value drift
        /// slightly. quot is at most the denominator's size, so the denominator never becomes 0.
        /// </summary>
        private void Constrain()
        {
            long max = Math.Max(Math.Abs(Numerator), Math.Abs(Denominator));
            if (max >= MAX_SIZE)
            {
                // max is at least MAX_SIZE here, so quot is at least 1 and never divides by zero.
                // With a zero denominator the Max(..., 1) caps quot at 1.
                long quot = Math.Min(max / MAX_SIZE, Math.Max(Math.Abs(Denominator), 1));
                Denominator /= quot;
                Numerator /= quot;
            }
        }

        public double ToDouble()
        {
            return (double)Numerator / Denominator;
        }

        public Rational ToDenominator(long targetDenominator)
        {
            // result is a reference to this instance, so the rescale below changes this object in
            // place. The ratio stays the same.
            Rational result = this;

            if (targetDenominator < Denominator)
                return result;
                
            // The denominator can only be scaled up to a whole multiple. For 3/4, target 12 gives
            // 9/12, while target 10 returns 3/4 unchanged.
            if ((targetDenominator % Denominator) != 0)
                return result;

            if (Denominator != targetDenominator)
            {
                long quotient = targetDenominator / Denominator;
                result.Denominator = targetDenominator;
                result.Numerator *= quotient;
            }
            return result;
        }

        public static Rational operator *(Rational fraction1, Rational fraction2)
        {
            long numerator = fraction1.Numerator * fraction2.Numerator;
            long denominator = fraction1.Denominator * fraction2.Denominator;

            return new Rational(numerator, denominator).GetReduced();
        }

        public static Rational operator /(Rational fraction1, Rational fraction2)
        {
            return new Rational(fraction1 * fraction2.GetReciprocal()).GetReduced();
        }

        public static Rational operator +(Rational fraction1, Rational fraction2)
        {
            // A zero denominator makes the operand count as absent, and the other operand is
            // returned as is.
            if (fraction1.Denominator == 0)
                return fraction2;

            if (fraction2.Denominator == 0)
                return fraction1;

            // Example: 1/4 + 1/6 gives gcd 2 and lcd 12, which becomes 3/12 + 2/12 = 5/12. Both
            // operands are rescaled in place.
            long lcd = getLCD(fraction1.Denominator, fraction2.Denominator);
            fraction1 = fraction1.ToDenominator(lcd);
            fraction2 = fraction2.ToDenominator(lcd);

            return new Rational(fraction1.Numerator + fraction2.Numerator, lcd).GetReduced();
        }

        public Rational GetReduced()
        {
            // Like ToDenominator, this works on this instance itself, not on a copy.
            Rational result = this;

            long gcd = 0;
            // Divides repeatedly until the gcd is 1. A zero numerator reduces to 0/1, because
            // gcd(0, d) = |d|.
            while (Math.Abs((gcd = getGCD(result.Numerator, result.Denominator))) != 1)
            {
                result.Numerator /= gcd;
                result.Denominator /= gcd;
            }

            // Moves the sign to the numerator. Example: 6/-4 reduces to 3/-2 and is returned as
            // -3/2.
            if (result.Denominator < 0)
            {
                result.Numerator = -Numerator;
                result.Denominator = -Denominator;
            }
            return result;
        }

        public Rational GetReciprocal()
        {
            return new Rational(Denominator, Numerator);
        }

        public long Round()
        {
            // Integer division truncates toward zero, so 7/2 gives 3 and -7/2 gives -3.
            return Numerator / Denominator;
        }

        public static Rational ToRational(double target, double precision)
        {
            Rational result = Zero;
            int step = 0;
            // Depths 0 through 10 are tried in turn, 11 tries in all. Example for 0.75: depth 0
            // gives 0/1, depth 1 gives 1/1, and depth 2 gives 3/4.
            while (Math.Abs(target - result.ToDouble()) > precision)
            {
                if (step > 10)
                {
                    throw new ArgumentException("target", "precision");
                }
                result = GetNearestRationalNumber(target, 0, step++);
            }
            return result;
        }

        private static Rational GetNearestRationalNumber(double number, long currentStep, long maximumSteps)
        {
            // checked makes a number outside the long range throw OverflowException instead of
            // wrapping.
            long intpart = checked((long)number);
            double decpart = number - intpart;

            while (currentStep < maximumSteps && decpart != 0)
            {
                // Runs at most once, since it returns on its first pass. Each level adds the
                // integer part and the reciprocal of the expansion of 1/decpart.
                return new Rational(intpart, 1) + new Rational(1, GetNearestRationalNumber(1 / decpart, ++currentStep, maximumSteps));
            }

            return new Rational(intpart, 1);
        }

        private static long getGCD(long a, long b)
        {
            a = Math.Abs(a);
            b = Math.Abs(b);

            // Euclid's algorithm by remainders on the absolute values. When both inputs are 0 the
            // result is 0.
            while (a != 0 && b != 0)
            {
                if (a > b)
                    a %= b;
                else
                    b %= a;
            }
            if (a == 0)
                return b;
            else
                return a;
        }

        private static long getLCD(long a, long b)
        {
            // Example: 4 and 6 give 24 / 2 = 12.
            return Math.Abs(a * b / getGCD(a, b));
        }

        public override string ToString() {
            return "" + Numerator + "/" + Denominator;
        }
    }
}
