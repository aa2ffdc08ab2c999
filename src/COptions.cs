/*
 * Serializable set of boolean preferences held by CLearner.Options, with no logic of its own;
 * ToolTips, SearchInQuestions and VoiceOver start true and the rest false.
 */
using System;

namespace AutoTest
{
  [Serializable]
  public class COptions
  {
    /// <summary>
    /// Fields without an initialiser start false; BinaryFormatter restores stored values on loading
    /// rather than running these initialisers.
    /// </summary>
    private bool m_bNorthernIreland;
    private bool m_bOmitCompletionCheck;
    private bool m_bToolTips = true;
    private bool m_bDoubleClickToNext;
    private bool m_bScoreLastQuestion;
    private bool m_bWholeWordMatch;
    private bool m_bCaseSensitiveMatch;
    /// <summary>
    /// The three SearchIn flags are independent fields, so any combination, including all off, can
    /// be stored.
    /// </summary>
    private bool m_bSearchInQuestions = true;
    private bool m_bSearchInAnswers;
    private bool m_bSearchInDSATexts;
    private bool m_bVoiceOver = true;

    public COptions()
    { }
    public bool NorthernIreland
    {
      get
      {
        return m_bNorthernIreland;
      }
      set
      {
        m_bNorthernIreland = value;
      }
    }
    public bool OmitCompletionCheck
    {
      get
      {
        return m_bOmitCompletionCheck;
      }
      set
      {
        m_bOmitCompletionCheck = value;
      }
    }
    public bool ToolTips
    {
      get
      {
        return m_bToolTips;
      }
      set
      {
        m_bToolTips = value;
      }
    }
    public bool DoubleClickToNext
    {
      get
      {
        return m_bDoubleClickToNext;
      }
      set
      {
        m_bDoubleClickToNext = value;
      }
    }
    public bool ScoreLastQuestion
    {
      get
      {
        return m_bScoreLastQuestion;
      }
      set
      {
        m_bScoreLastQuestion = value;
      }
    }
    public bool WholeWordMatch
    {
      get
      {
        return m_bWholeWordMatch;
      }
      set
      {
        m_bWholeWordMatch = value;
      }
    }
    public bool CaseSensitiveMatch
    {
      get
      {
        return m_bCaseSensitiveMatch;
      }
      set
      {
        m_bCaseSensitiveMatch = value;
      }
    }
    public bool SearchInQuestions
    {
      get
      {
        return m_bSearchInQuestions;
      }
      set
      {
        m_bSearchInQuestions = value;
      }
    }
    public bool SearchInAnswers
    {
      get
      {
        return m_bSearchInAnswers;
      }
      set
      {
        m_bSearchInAnswers = value;
      }
    }
    public bool SearchInDSATexts
    {
      get
      {
        return m_bSearchInDSATexts;
      }
      set
      {
        m_bSearchInDSATexts = value;
      }
    }
    public bool VoiceOver
    {
      get
      {
        return m_bVoiceOver;
      }
      set
      {
        m_bVoiceOver = value;
      }
    }
  }
}
