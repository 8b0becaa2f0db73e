/*
 * Holds a double together with redundant copies, so that changes made to its fields by anything
 * other than its own methods are caught when the value is read. On construction the value's bit
 * pattern, its bitwise complement, a random mask and a checksum of complement XOR mask are stored,
 * and the same four fields are kept for a fallback default. Every arithmetic and comparison
 * operator, ToString, GetHashCode and the conversion to double read through getValue, which runs
 * handleCompromise first. On any mismatch that check repairs what it can and then throws.
 * Arithmetic results are new instances that carry the left operand's default.
 */
using System;

namespace Dorlezo.GameMath
{
    /// <summary>
    /// Double value with compromise detection.
    /// </summary>
    public struct ProtectedDouble
    {

        private double m_value;
        /// <summary>
        /// IEEE 754 bits of the current value. getValue decodes these, not m_value, so this is the
        /// copy that reads return.
        /// </summary>
        private long m_long_value;
        /// <summary>
        /// Bitwise complement of m_long_value. compareValue expects m_long_value == ~m_value_comp.
        /// </summary>
        private long m_value_comp;
        /// <summary>
        /// Random mask, drawn again each time a value is stored.
        /// </summary>
        private long m_value_rand;
        /// <summary>
        /// m_value_comp XOR m_value_rand. It lets handleCompromise tell which of the two copies
        /// still matches.
        /// </summary>
        private long m_value_checksum;
        /// <summary>
        /// Bits of the fallback default, kept with the same complement, mask and checksum scheme as
        /// the value.
        /// </summary>
        private long m_default_value;
        private long m_default_value_comp;
        private long m_default_value_rand;
        private long m_default_value_checksum;

        private bool m_compromised;
        /// <summary>
        /// False for default(ProtectedDouble). In that zeroed struct both bits and complement are
        /// 0, and 0 != ~0 (-1), so the checks would fail. getValue uses this flag to rebuild the
        /// struct as zero.
        /// </summary>
        private bool m_initialized;
        
        /// <summary>
        /// One generator shared by all instances, seeded from the current tick count.
        /// </summary>
        private static readonly System.Random random = new System.Random((int)DateTime.Now.Ticks);

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtectedDouble"/> struct.
        /// </summary>
        /// <param name="initial_value">Initial value.</param>
        /// <param name="default_value">Value used when the stored value is compromised.</param>
        public ProtectedDouble(double initial_value, double default_value)
        {
            m_compromised = false;
            m_initialized = true;

            m_value = 0;
            m_long_value = 0;
            m_value_comp = 0;
            m_value_rand = 0;
            m_value_checksum = 0;
            m_default_value = 0;
            m_default_value_comp = 0;
            m_default_value_rand = 0;
            m_default_value_checksum = 0;

            // Each call draws its own mask, so the value and the default get different masks.
            calculateValue(initial_value);
            calculateDefaultValue(default_value);
        }

        public bool Initialized
        {
            get
            {
                return m_initialized;
            }
        }

        #region OverloadedMathematics

        public static ProtectedDouble operator +(ProtectedDouble c1, ProtectedDouble c2)
        {
            // The result keeps c1's default and drops c2's. Reading both operands runs their
            // checks, so a tampered operand throws here.
            return new ProtectedDouble(c1.getValue() + c2.getValue(), c1.getDefaultValue());
        }

        public static ProtectedDouble operator +(ProtectedDouble c1, double c2)
        {
            return new ProtectedDouble(c1.getValue() + c2, c1.getDefaultValue());
        }

        public static ProtectedDouble operator -(ProtectedDouble c1, ProtectedDouble c2)
        {
            return new ProtectedDouble(c1.getValue() - c2.getValue(), c1.getDefaultValue());
        }

        public static ProtectedDouble operator -(ProtectedDouble c1, double c2)
        {
            return new ProtectedDouble(c1.getValue() - c2, c1.getDefaultValue());
        }

        public static ProtectedDouble operator -(ProtectedDouble c1)
        {
            return new ProtectedDouble(-c1.getValue(), c1.getDefaultValue());
        }

        public static ProtectedDouble operator *(ProtectedDouble c1, ProtectedDouble c2)
        {
            return new ProtectedDouble(c1.getValue() * c2.getValue(), c1.getDefaultValue());
        }

        public static ProtectedDouble operator *(ProtectedDouble c1, double c2)
        {
            return new ProtectedDouble(c1.getValue() * c2, c1.getDefaultValue());
        }

        public static ProtectedDouble operator /(ProtectedDouble c1, ProtectedDouble c2)
        {
            return new ProtectedDouble(c1.getValue() / c2.getValue(), c1.getDefaultValue());
        }

        public static ProtectedDouble operator %(ProtectedDouble c1, ProtectedDouble c2)
        {
            return new ProtectedDouble(c1.getValue() % c2.getValue(), c1.getDefaultValue());
        }

        public override bool Equals(object obj)
        {
            throw new NotImplementedException("Don't compare doubles! D:");
        }

        public override int GetHashCode()
        {
            return getValue().GetHashCode();
        }

        public static bool operator >(ProtectedDouble c1, ProtectedDouble c2)
        {
            return c1.getValue() > c2.getValue();
        }

        public static bool operator >=(ProtectedDouble c1, ProtectedDouble c2)
        {
            return c1.getValue() >= c2.getValue();
        }

        public static bool operator <(ProtectedDouble c1, ProtectedDouble c2)
        {
            return c1.getValue() < c2.getValue();
        }

        /// <summary>
        /// Compares directly against a plain double, without building a temporary ProtectedDouble.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public static bool op_LessThan(ProtectedDouble c1, double c2)
        {
            return c1.getValue() < c2;
        }

        public static bool operator <=(ProtectedDouble c1, ProtectedDouble c2)
        {
            return c1.getValue() <= c2.getValue();
        }

        public override string ToString()
        {
            return getValue().ToString();
        }

        /// <summary>
        /// Conversions from plain numbers set the default to 0, so an unrecoverable value in such
        /// an instance falls back to 0.
        /// </summary>
        public static implicit operator ProtectedDouble(int val)
        {
            return new ProtectedDouble(val, 0);
        }

        public static implicit operator ProtectedDouble(double val)
        {
            return new ProtectedDouble(val, 0);
        }

        /// <summary>
        /// Runs the full integrity check, so this conversion can throw.
        /// </summary>
        public static implicit operator double(ProtectedDouble val)
        {
            return val.getValue();
        }

        #endregion

        #region ValueCompromiseHandling

        private void setupValues(double value, out long stored_value, out long comp_value, out long rand_value, out long checksum)
        {
            m_value = value;
            // Example: 1.0 is stored as 0x3FF0000000000000, and its complement is
            // 0xC00FFFFFFFFFFFFF.
            stored_value = BitConverter.DoubleToInt64Bits(value);
            comp_value = ~stored_value;
            // Next(0, int.MaxValue) yields 0 to int.MaxValue - 1, so the mask only ever covers the
            // low 31 bits.
            rand_value = random.Next(0, int.MaxValue);
            // checkComp and checkValue undo this XOR with the stored mask and compare the result
            // against the checksum.
            checksum = comp_value ^ rand_value;
        }

        private void calculateValue(double value)
        {
            setupValues(value, out m_long_value, out m_value_comp, out m_value_rand, out m_value_checksum);
        }

        private double getValue()
        {
            // A zeroed struct reaches this branch on its first read. It prints an error and
            // becomes a valid zero with default zero, instead of failing the checks below.
            if (!m_initialized)
            {
                Console.Write("ERROR: Not initialized! You can't use the default constructor D:");
                m_compromised = false;
                m_initialized = true;

                m_value = 0;
                m_long_value = 0;
                m_value_comp = 0;
                m_value_rand = 0;
                m_value_checksum = 0;
                m_default_value = 0;
                m_default_value_comp = 0;
                m_default_value_rand = 0;
                m_default_value_checksum = 0;

                calculateValue(0);
                calculateDefaultValue(0);
            }

            // Either returns with all fields consistent or throws after its repair, so the decode
            // below only runs on the consistent path.
            handleCompromise();
            return BitConverter.Int64BitsToDouble(m_long_value);
        }

        private bool handleCompromise()
        {
            // Value and complement agree with each other, so only the checksum is left to decide.
            if (compareValue())
            {

                // The checksum agrees too, so nothing was changed. This is the normal path.
                if (checkComp())
                {
                    return false;
                }

                // Value not compromised, comp compromised
                m_long_value = BitConverter.DoubleToInt64Bits(getDefaultValue());
                throw new Exception("Complement compromised!");
            }


            // The copies disagree, but the complement still matches the checksum. The complement
            // is trusted and the value is rebuilt from it.
            if (checkComp())
            { 
                m_long_value = ~m_value_comp;
                throw new Exception("Compromised! D:");
            }

            // The complement fails, but ~value matches the checksum. The value is trusted and the
            // complement is rebuilt from it.
            if (checkValue())
            { 
                m_value_comp = ~m_long_value;
                throw new Exception("Compromised!");
            }

            // Neither copy matches the checksum, so the value falls back to the decoded default.
            m_long_value = BitConverter.DoubleToInt64Bits(getDefaultValue());
            throw new Exception("Compromised!");
        }

        
        private bool compareValue()
        {
            return m_long_value == ~m_value_comp;
        }
        
        private bool checkValue()
        {
            return (~m_long_value ^ m_value_rand) == m_value_checksum;
        }

        private bool checkComp()
        {
            return (m_value_comp ^ m_value_rand) == m_value_checksum;
        }

        #endregion


        #region DefaultValueCompromiseHandling

        private void calculateDefaultValue(double value)
        {
            // Fills the default's four fields through the same routine the value uses.
            setupValues(value, out m_default_value, out m_default_value_comp, out m_default_value_rand, out m_default_value_checksum);
        }

        private double getDefaultValue()
        {
            // Unlike handleCompromise, this never throws. Each mismatch either repairs the default
            // or resets it to 0, and the read continues.
            if (compareDefaultValue())
            {

                if (!checkDefaultComp())
                {
                    // Value not compromised, comp compromised
                    calculateDefaultValue(0);
                }
            }

            else if (checkDefaultComp())
            { 
                // Comp not compromised, value compromised
                m_default_value = ~m_default_value_comp;
            }

            else if (checkDefaultValue())
            { 
                // value not compromised, comp compromised
                calculateDefaultValue(BitConverter.Int64BitsToDouble(m_default_value));
            }

            else
            {
                // value and comp compromised
                calculateDefaultValue(0);
            }
            // Decodes whatever the branches above left in m_default_value.
            return BitConverter.Int64BitsToDouble(m_default_value);
        }



        private bool compareDefaultValue()
        {
            return m_default_value == ~m_default_value_comp;
        }

        private bool checkDefaultValue()
        {
            return (~m_default_value ^ m_default_value_rand) == m_default_value_checksum;
        }

        private bool checkDefaultComp()
        {
            return (m_default_value_comp ^ m_default_value_rand) == m_default_value_checksum;
        }



        #endregion
    }
}
