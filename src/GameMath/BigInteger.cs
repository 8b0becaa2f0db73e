/*
 * Wraps the framework's arbitrary-size integer. Addition and subtraction are exact, while
 * multiplication by a double and the Value property pass through double, so products keep only
 * double precision and are truncated.
 */
namespace Dorlezo.GameMath
{
    /// <summary>
    /// A whole number of any size, kept in the framework's System.Numerics.BigInteger.
    /// </summary>
    public struct BigInteger
    {
        private readonly System.Numerics.BigInteger m_value;

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_value = value;
        }

        /// <summary>
        /// Truncates toward zero: 9.81 gives 9.
        /// </summary>
        public BigInteger(double value)
        {
            // The framework constructor throws OverflowException for NaN or infinity.
            m_value = new System.Numerics.BigInteger(value);
        }

        public double Value
        {
            get
            {
                // A magnitude beyond double's range gives infinity.
                return (double)m_value;
            }
        }

        /// <summary>
        /// Lets int literals such as 0 or 100 be assigned directly, as for Health and InitialCost.
        /// </summary>
        public static implicit operator BigInteger(int value)
        {
            return new BigInteger(new System.Numerics.BigInteger(value));
        }

        public static BigInteger operator +(BigInteger c1, BigInteger c2)
        {
            return new BigInteger(c1.m_value + c2.m_value);
        }

        public static BigInteger operator -(BigInteger c1, BigInteger c2)
        {
            return new BigInteger(c1.m_value - c2.m_value);
        }

        /// <summary>
        /// The product is truncated to a whole number.
        /// </summary>
        public static BigInteger operator *(BigInteger c1, double c2)
        {
            // Example: 5 * 1.0 gives 5, and 1000 - 5 leaves the enemy's health at 995.
            return new BigInteger((double)c1.m_value * c2);
        }

        public static BigInteger MultiplyFloating(BigInteger value, float factor)
        {
            return value * factor;
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
