/*
 * Holds one learner's saved profile (name, password, options, question bank file, per-question
 * weightings and a section filter) together with test progress: current, sequence and test
 * progress plus an array of finished tests. The question bank is static and shared by every
 * learner. The licence flag, questions-in-error list, voice over and picture gallery are
 * NonSerialized and must be set again after loading. AddToHistory moves finished progress into
 * history, and wrong answers collected in the error list can become a new current progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AutoTest
{
  [Serializable]
  public class CLearner
  {
    private COptions m_oOptions;
    private string m_sName;
    private string m_sPassword;
    private string m_sFileName;
    private string m_sVoiceOverLanguage = "";
    private string m_sQuestionBankFile;
    // Serialisation optout list
    //--------------------------
    [NonSerialized]
    private static CQuestionBank m_oQuestionBank;
    [NonSerialized]
    private bool m_bLicenced = false;
    /// <summary>
    /// Indexed by CQuestionId.Ordinal through GetWeighting.
    /// </summary>
    private int[] m_arriWeighting;
    /// <summary>
    /// Null means every section is required.
    /// </summary>
    private int[] m_arriSections = null;
    // Test progress
    private CTestProgress[] m_arrHistory = new CTestProgress[0];
    private CTestProgress m_oCurrentProgress;
    private CTestProgress m_oSequenceProgress;
    private CTestProgress m_oTestProgress;
    [NonSerialized]
    private ArrayList m_alQuestionsInError;
    [NonSerialized]
    private CVoiceOver m_oVoiceOver;
    [NonSerialized]
    private CPictureGallery m_oPictureGallery;

    public CLearner()
    {
      m_oOptions = new COptions();
    }
    public bool Licenced
    {
      get
      {
        return m_bLicenced;
      }
      set
      {
        m_bLicenced = value;
      }
    }
    public COptions Options
    {
      get
      {
        return m_oOptions;
      }
      set
      {
        m_oOptions = value;
      }
    }
    public CTestProgress CurrentProgress
    {
      get
      {
        return m_oCurrentProgress;
      }
      set
      {
        m_oCurrentProgress = value;
      }
    }
    public CTestProgress SequenceProgress
    {
      get
      {
        return m_oSequenceProgress;
      }
      set
      {
        m_oSequenceProgress = value;
      }
    }
    public CTestProgress TestProgress
    {
      get
      {
        return m_oTestProgress;
      }
      set
      {
        m_oTestProgress = value;
      }
    }
    /// <summary>
    /// Throws IndexOutOfRangeException on an empty history, since GetUpperBound is then -1.
    /// </summary>
    public CTestProgress LastProgress
    {
      get
      {
        return m_arrHistory[m_arrHistory.GetUpperBound(0)];
      }
    }
    public CTestProgress[] History
    {
      get
      {
        return m_arrHistory;
      }
    }
    public string Name
    {
      get
      {
        return m_sName;
      }
      set
      {
        m_sName = value;
      }
    }
    public string Password
    {
      get
      {
        return m_sPassword;
      }
      set
      {
        m_sPassword = value;
      }
    }
    public string FileName
    {
      get
      {
        return m_sFileName;
      }
      set
      {
        m_sFileName = value;
      }
    }
    public string VoiceOverLanguage
    {
      get
      {
        return m_sVoiceOverLanguage;
      }
      set
      {
        m_sVoiceOverLanguage = value;
      }
    }
    public string QuestionBankFile
    {
      get
      {
        return m_sQuestionBankFile;
      }
      set
      {
        m_sQuestionBankFile = value;
      }
    }
    public int[] Weightings
    {
      get
      {
        return m_arriWeighting;
      }
      set
      {
        m_arriWeighting = value;
      }
    }
    public int[] Sections
    {
      get
      {
        return m_arriSections;
      }
      set
      {
        m_arriSections = value;
      }
    }
    public static CQuestionBank QB
    {
      get
      {
        return m_oQuestionBank;
      }
      set
      {
        m_oQuestionBank = value;
      }
    }
    public CVoiceOver VoiceOver
    {
      get
      {
        return m_oVoiceOver;
      }
      set
      {
        m_oVoiceOver = value;
      }
    }
    public CPictureGallery PictureGallery
    {
      get
      {
        return m_oPictureGallery;
      }
      set
      {
        m_oPictureGallery = value;
      }
    }
    public void GetWeighting(CQuestionId id)
    {
      id.Weighting = m_arriWeighting[id.Ordinal];
    }
    /// <summary>
    /// Requires a current progress. It is stamped, given the weightings in force and stripped of
    /// its question event handlers before being appended; current and test progress are then
    /// cleared, so a new test must be set up first.
    /// </summary>
    public void AddToHistory()
    {
      /* Take the current progress and add it to the history array.
       * Stamp the date and register the weightings
       */
      m_oCurrentProgress.StampDateTime();
      m_oCurrentProgress.RegisterWeightings(m_arriWeighting);
      if (m_arrHistory == null)
        m_arrHistory = new CTestProgress[0];

      m_oCurrentProgress.RemoveQuestionEventDelegates();

      CTestProgress[] arrTemp = new CTestProgress[m_arrHistory.GetLength(0) + 1];
      m_arrHistory.CopyTo(arrTemp, 0);
      arrTemp[arrTemp.GetUpperBound(0)] = m_oCurrentProgress;
      m_oCurrentProgress = null;
      m_oTestProgress = null;
      // History becomes a new array, so arrays callers got earlier from History do not change.
      m_arrHistory = new CTestProgress[arrTemp.GetLength(0)];
      arrTemp.CopyTo(m_arrHistory, 0);
    }
    /// <summary>
    /// Removes entries iFrom to iTo inclusive; with 5 entries, iFrom 1 and iTo 2, entry 0 is kept
    /// and entries 3 and 4 move to places 1 and 2. Needs 0 &lt;= iFrom &lt;= iTo &lt; length.
    /// </summary>
    public void RemoveFromHistory(int iFrom, int iTo)
    {
      CTestProgress[] arrTemp = new CTestProgress[m_arrHistory.GetLength(0)];
      m_arrHistory.CopyTo(arrTemp, 0);

      int iCount = iTo - iFrom + 1;
      m_arrHistory = new CTestProgress[arrTemp.GetLength(0) - iCount];

      Array.Copy(arrTemp, 0, m_arrHistory, 0, iFrom);
      Array.Copy(arrTemp, (iTo + 1), m_arrHistory, iFrom, m_arrHistory.GetLength(0) - iFrom);
    }
    public void RetrieveProgressFromHistory(int iIndex)
    {
      m_oCurrentProgress = m_arrHistory[iIndex].GetTestCopy();
    }
    public CTestProgress RetrieveErrorReviewProgressFromHistory(int iIndex)
    {
      return m_arrHistory[iIndex].GetErrorReviewProgress();
    }
    public bool IsSectionRequired(int iSectionNo)
    {
      bool bRequired = false;
      if (m_arriSections == null)
      {
        bRequired = true;
      }
      else
      {
        foreach (int iSection in m_arriSections)
        {
          if (iSection == iSectionNo)
          {
            bRequired = true;
            break;
          }
        }
      }
      return bRequired;
    }
    /// <summary>
    /// Keeps only wrong answers, sorted by CQuestionResult's own comparison, which BinarySearch
    /// relies on; a result comparing equal to a listed one is ignored. A negative return is the
    /// complement of the insertion point, so -3 inserts at 2. A copy is stored, and the list must
    /// exist first via GenerateTheQuestionsInErrorArray.
    /// </summary>
    public void AddToQuestionsInError(CQuestionResult id)
    {
      if (!id.Correct)
      {
        int iPlace = m_alQuestionsInError.BinarySearch(id);
        if (iPlace < 0)
        {
          CQuestionResult idNew = new CQuestionResult(id);
          m_alQuestionsInError.Insert(~iPlace, idNew);
        }
      }
    }
    public int NoOfQuestionsInError()
    {
      int iCount = 0;
      if (m_alQuestionsInError != null)
        iCount = m_alQuestionsInError.Count;
      return iCount;
    }
    public void GenerateTheQuestionsInErrorArray()
    {
      m_alQuestionsInError = new ArrayList();
    }
    /// <summary>
    /// Builds a new progress from the collected wrong answers, empties the list only afterwards,
    /// then makes it the current progress.
    /// </summary>
    public void RetrieveProgressFromQuestionsInError()
    {
      CTestProgress oCurrentProgress = new CTestProgress();

      oCurrentProgress.CreateFromArrayList(m_alQuestionsInError);
      m_alQuestionsInError.Clear();

      CurrentProgress = oCurrentProgress;
    }
  }
}
