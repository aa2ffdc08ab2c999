/*
 * Holds two settable longs with no validation. The parameterless constructor leaves both at zero,
 * and the Serializable mark lets the private fields round-trip through binary serialization.
 */
namespace AutoTest
{
    using System;

    /// <summary>
    /// An Audio Unit (shorthand AU) is just a pair of numbers, an index and a length (expressed in ms).
    /// It has nothing to do with the AudioUnit type within DirectShow.  A unit in this sense just indicates how
    /// audo streams are divided into meguably small logical samples, such as a logical segment of cleanly spoken
    /// human speech.  Such AUs are called samples and the samples together form a timeline for the corresponding
    /// audio stream used by the project/task/scenario that the AU relates to.
    /// </summary>
    [Serializable]
    public class CAudioUnit
    {
        private long m_lIndex;
        private long m_lLength;

        public CAudioUnit()
        {
        }

        /// <summary>
        /// Assigns through the properties, so nothing checks that the length is positive or that
        /// the index is not negative.
        /// </summary>
        public CAudioUnit(long lIndex, long lLength)
        {
            Index = lIndex;
            Length = lLength;
        }

        public long Index
        {
            get { return m_lIndex; }
            set { m_lIndex = value; }
        }

        public long Length
        {
            get { return m_lLength; }
            set { m_lLength = value; }
        }
    }
}
