/*
 * Checks Rational arithmetic and reduction, the limit of ToRational's approximation, and
 * ProtectedDouble's arithmetic and its recovery from a tampered field.
 */
using System;
using System.Reflection;
using Dorlezo.GameMath;
using Xunit;

namespace Dorlezo.Tests
{
    public class GameMathTests
    {
        [Fact]
        public void Rational_reduces_adds_and_divides()
        {
            // Reduction moves the sign to the numerator and turns zero into 0/1.
            Assert.Equal("-3/2", new Rational(6, -4).GetReduced().ToString());
            Assert.Equal("0/1", new Rational(0, 5).GetReduced().ToString());
            Assert.Equal("5/12", (new Rational(1, 4) + new Rational(1, 6)).ToString());
            Assert.Equal("-1/6", (new Rational(1, -2) + new Rational(1, 3)).ToString());
            Assert.Equal("2/3", (new Rational(1, 0) + new Rational(2, 3)).ToString());
            Assert.Equal("2/3", (new Rational(1, 2) / new Rational(3, 4)).ToString());
            // A whole number divided by a Rational: 3 ÷ 3/4 = 4/1.
            Assert.Equal("4/1", new Rational(3, new Rational(3, 4)).ToString());
            // -7/2 = -3.5 rounds to -3; the next line checks that a whole value near 1.8e15 comes
            // back unchanged.
            Assert.Equal(-3, new Rational(-7, 2).Round());
            Assert.Equal(2 * 922337203685477L, new Rational(2 * 922337203685477L, 1).Round());
        }

        [Fact]
        public void ToRational_expands_until_precise_or_throws()
        {
            Assert.Equal("3/4", Rational.ToRational(0.75, 1e-9).ToString());
            // At a tolerance of 1e-15, ToRational gives up on √2 with an ArgumentException.
            Assert.Throws<ArgumentException>(() => Rational.ToRational(Math.Sqrt(2), 1e-15));
        }

        [Fact]
        public void ProtectedDouble_computes_like_a_double()
        {
            ProtectedDouble a = new ProtectedDouble(1.5, 0);
            ProtectedDouble b = 2;
            Assert.Equal(3.5, (double)(a + b));
            Assert.Equal(-0.5, (double)(a - b));
            Assert.Equal(3.0, (double)(a * 2.0));
            Assert.Equal(0.75, (double)(a / b));
            Assert.True(a < b);
            Assert.Equal(0.0, (double)default(ProtectedDouble));
            // Equals throws, so values are compared with the operators instead.
            Assert.Throws<NotImplementedException>(() => a.Equals(b));
        }

        [Fact]
        public void ProtectedDouble_detects_and_repairs_a_tampered_value()
        {
            // Boxed so that reflection writes into the same copy that ToString later reads; a
            // field set on an unboxed struct would change only a copy.
            object boxed = new ProtectedDouble(3, 0);
            typeof(ProtectedDouble).GetField("m_long_value", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(boxed, BitConverter.DoubleToInt64Bits(1000));

            Assert.Throws<Exception>(() => boxed.ToString());
            // The first read throws on the mismatch; the second returns 3, so the check restored
            // the stored value.
            Assert.Equal("3", boxed.ToString());
        }
    }
}
