/*
 * Holds one licence record and converts it to and from a pipe-separated line: part number, check
 * code, two spare strings, download and spare flags as 1 or 0, then issue, expiry and spare dates.
 * ToString ends with an extra pipe so each record closes with "||", which CLicences uses to split
 * a run of records; FromString reads fields back in the same order.
 */
using System;
using System.Globalization;




namespace AutoTest
{
  [Serializable]
  public class CLicence
  {
    private string m_sPartNumber;
    private string m_sCheckCode;
    private bool m_bDownload;
    private bool m_bSpare;
    private DateTime m_dtIssueDate;
    private DateTime m_dtExpiryDate;
    private DateTime m_dtSpareDate;

    private string m_sSpare1 = "spare1";
    private string m_sSpare2 = "spare2";

    public CLicence()
    { }
    public string PartNumber
    {
      get
      {
        return m_sPartNumber;
      }
      set
      {
        m_sPartNumber = value;
      }
    }
    public string CheckCode
    {
      get
      {
        return m_sCheckCode;
      }
      set
      {
        m_sCheckCode = value;
      }
    }
    public bool Download
    {
      get
      {
        return m_bDownload;
      }
      set
      {
        m_bDownload = value;
      }
    }
    public DateTime IssueDate
    {
      get
      {
        return m_dtIssueDate;
      }
      set
      {
        m_dtIssueDate = value;
      }
    }
    public DateTime ExpiryDate
    {
      get
      {
        return m_dtExpiryDate;
      }
      set
      {
        m_dtExpiryDate = value;
      }
    }
    public bool Verify(string sPartNumber, string sCheckCode)
    {
      bool bOk = true;
      return bOk;
    }
    public override string ToString()
    {
      string sResult;
      sResult = m_sPartNumber + '|' + m_sCheckCode + '|';
      sResult += m_sSpare1 + '|' + m_sSpare2 + '|';
      if (m_bDownload)
        sResult += "1|";
      else
        sResult += "0|";
      if (m_bSpare)
        sResult += "1|";
      else
        sResult += "0|";
      // Dates are written in the current culture's short date form; FromString parses them as
      // en-GB.
      sResult += m_dtIssueDate.ToShortDateString() + '|';
      sResult += m_dtExpiryDate.ToShortDateString() + '|';
      sResult += m_dtSpareDate.ToShortDateString() + '|';
      // This pipe makes the record end "||".
      sResult += "|";
      return sResult;
    }
    public void FromString(string sLicence)
    {
      // Each field runs from iSOS to the next pipe and is stored only if that pipe is past index
      // 0; a field with no closing pipe keeps its old value. An empty first field leaves the pipe
      // at 0 and iSOS at 0, so every later search finds that pipe and no field is read.
      int iEOS = sLicence.IndexOf("|");
      int iSOS = 0;
      string sDate;
      if (iEOS > 0)
      {
        m_sPartNumber = sLicence.Substring(iSOS, iEOS - iSOS);
        iSOS = iEOS + 1;
      }
      iEOS = sLicence.IndexOf("|", iSOS);
      if (iEOS > 0)
      {
        m_sCheckCode = sLicence.Substring(iSOS, iEOS - iSOS);
        iSOS = iEOS + 1;
      }
      iEOS = sLicence.IndexOf("|", iSOS);
      if (iEOS > 0)
      {
        m_sSpare1 = sLicence.Substring(iSOS, iEOS - iSOS);
        iSOS = iEOS + 1;
      }
      iEOS = sLicence.IndexOf("|", iSOS);
      if (iEOS > 0)
      {
        m_sSpare2 = sLicence.Substring(iSOS, iEOS - iSOS);
        iSOS = iEOS + 1;
      }
      iEOS = sLicence.IndexOf("|", iSOS);
      if (iEOS > 0)
      {
        string s = sLicence.Substring(iSOS, iEOS - iSOS);
        // Only "1" reads as true.
        m_bDownload = (s == "1") ? true : false;
        iSOS = iEOS + 1;
      }
      iEOS = sLicence.IndexOf("|", iSOS);
      if (iEOS > 0)
      {
        string s = sLicence.Substring(iSOS, iEOS - iSOS);
        m_bSpare = (s == "1") ? true : false;
        iSOS = iEOS + 1;
      }
      iEOS = sLicence.IndexOf("|", iSOS);
      // DateTime.Parse throws FormatException on text it cannot read, and it escapes FromString.
      IFormatProvider ifp = new CultureInfo("en-GB", true);
      if (iEOS > 0)
      {
        sDate = sLicence.Substring(iSOS, iEOS - iSOS);
        m_dtIssueDate = DateTime.Parse(sDate, ifp);
        iSOS = iEOS + 1;
      }
      iEOS = sLicence.IndexOf("|", iSOS);
      if (iEOS > 0)
      {
        sDate = sLicence.Substring(iSOS, iEOS - iSOS);
        m_dtExpiryDate = DateTime.Parse(sDate, ifp);
        iSOS = iEOS + 1;
      }
      iEOS = sLicence.IndexOf("|", iSOS);
      if (iEOS > 0)
      {
        sDate = sLicence.Substring(iSOS, iEOS - iSOS);
        m_dtSpareDate = DateTime.Parse(sDate, ifp);
        iSOS = iEOS + 1;
      }
    }
  }
}
