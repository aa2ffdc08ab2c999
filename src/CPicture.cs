using System;


namespace AutoTest
{
	[Serializable]
	public class CPicture
	{
    private long m_lIndex;              // offset of bitmap in gallery file
    private long m_lLength;             // file length of bitmap in gallery file

		public CPicture()
		{}
    public CPicture(long lIndex, long lLength)
    {
      Index = lIndex;
      Length = lLength;
    }
    public long Index
    {
      get
      {
        return m_lIndex;
      }
      set
      {
        m_lIndex = value;
      }
    }
    public long Length
    {
      get
      {
        return m_lLength;
      }
      set
      {
        m_lLength = value;
      }
    }
	}
}
