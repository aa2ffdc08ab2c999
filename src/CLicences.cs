/*
 * Keeps a list of CLicence records and turns the list into one scrambled string and back. Encrypt
 * joins every record's text and swaps each position with a random one, writing the swap targets as
 * the first half of the result and the swapped text as the second; Decrypt replays the swaps
 * backwards and splits at each "||".
 */
using System;
using System.Collections;



namespace AutoTest
{
  [Serializable]
  public class CLicences : ArrayList
  {
    public CLicences() : base()
    { }
    /// <summary>
    /// Returns the last licence whose Verify succeeds, or null.
    /// </summary>
    public CLicence VerifyLicence(string sPartNumber, string sCheckCode)
    {
      CLicence oResult = null;
      for (int i = 0; i < Count; i++)
      {
        if (((CLicence)this[i]).Verify(sPartNumber, sCheckCode))
          oResult = ((CLicence)this[i]);
      }
      return oResult;
    }
    public string Encrypt()
    {
      string sResult = "";
      for (int i = 0; i < Count; i++)
      {
        sResult += ((CLicence)this[i]).ToString();
      }
      char[] cEncrypResult = new char[sResult.Length * 2];
      char[] cStringChar = sResult.ToCharArray();
      Random rNum = new Random();
      for (int i = 0; i < cStringChar.GetLength(0); i++)
      {
        int iRandom = rNum.Next(cStringChar.GetLength(0));
        char cTemp;
        cTemp = cStringChar[i];
        cStringChar[i] = cStringChar[iRandom];
        cStringChar[iRandom] = cTemp;
        // Target index plus one, stored as a character: at i 0 with target 2, characters 0 and 2
        // swap and char 3 is stored.
        cEncrypResult[i] = (char)(iRandom + 1);
      }
      Array.Copy(cStringChar, 0, cEncrypResult, cStringChar.GetLength(0), cStringChar.GetLength(0));
      return new string(cEncrypResult);
    }
    public void Decrypt(string sLicencesStream)
    {
      char[] cCryptoText = sLicencesStream.ToCharArray(0,sLicencesStream.Length-2);
      int iHalfLength = cCryptoText.GetLength(0) / 2;
      char[] cPlainText = new char[iHalfLength];
      Array.Copy(cCryptoText, iHalfLength, cPlainText, 0, iHalfLength);
      // Each swap undoes itself, so replaying them last to first restores the text.
      for (int i = iHalfLength - 1; i >= 0; i--)
      {
        int iPos = cCryptoText[i]- 1;
        char cTemp = cPlainText[i];
        cPlainText[i] = cPlainText[iPos];
        cPlainText[iPos] = cTemp;
      }
      string sLicences = new string(cPlainText);
      int iEOS = 0, iSOS = 0;
      // Records are appended to whatever the list holds; text after the last "||" is ignored.
      while (iEOS>= 0)
      {
        iEOS = sLicences.IndexOf("||", iSOS);
        if (iEOS>= 0)
        {
          string sLicence = sLicences.Substring(iSOS, iEOS - iSOS);
          iSOS = iEOS + 2;
          CLicence l = new CLicence();
          l.FromString(sLicence);
          Add(l);
        }
      }
    }
  }
}
