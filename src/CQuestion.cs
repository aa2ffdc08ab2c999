/*
 * Reads a question file line by line into a CQuestion. CreateFromXML checks the first line for the
 * opening <AutoTestQuestion> tag, then hands every other line to ParseXMLTag. ParseXMLTag matches
 * the first tag on the line against a fixed list and passes its index to ProcessQuestTag, which
 * stores the text between the start and end tags. An element may span lines, and
 * m_bContinueElement with m_iContinuedTagCode carry the open element from one call to the next.
 * The option slots are only created when <pics_type> is read, so that tag must come before any
 * question, answer, picture or right-answer tag.
 */
using System;
using System.IO;									// Used by CreateFromXML() to read the question file.
using System.Windows.Forms;							/* Used to display error messageboxes.                           */

namespace AutoTest
{
	/// <summary>
	/// Holds one question: slot 0 of the option array carries the question text and first picture,
	/// slots 1 to 6 the answers, and CQuestionHelp the three help texts and the help picture.
	/// </summary>
	[Serializable]
	public class CQuestion
	{
#region "Members"
		private CQuestionId m_Id;
		/// <summary>
		/// Slot 0 is the question and slots 1 to 6 the answers; all stay null until
		/// InitialiseAnswerArray creates them, and the getters below stop at the first null slot
		/// after slot 0.
		/// </summary>
		private CAnswerOption[] m_arrAnswerOptions = new CAnswerOption[7];
		private CQuestionHelp m_oHelp;
		private int m_iQuestType;							/* Number of possible answers for a question.                 */
		private int m_iPicsType;							/* Number of possible pictures for a question.               */
		private int m_iQuestionGroup;						/* Group indicator for questions.                             */
		private string m_sVehicleType;						/* Currently Car or Bike */
		private bool m_bOmitForNI = false;
		private string m_sFileName;							/* Question input XML file name.                             */
		private string m_sVoiceOverFileName;				/* Question input XML VO file name.                             */
		private bool m_bPractice;							/* Practice questions flag.                                   */
		/// <summary>
		/// Parser state shared between successive ParseXMLTag calls: the flag stays set while an
		/// element's end tag has not yet been met, and the code is that element's index in the tag
		/// list.
		/// </summary>
		private bool m_bContinueElement;					/* Flag if this line continues an element from a previous line. */
		private int m_iContinuedTagCode;					/* iTagCode of an XML element that continues from a previous line. */
#endregion
#region "Methods"

		public CQuestion()
		{
			m_oHelp = new CQuestionHelp();
		}
		/// <summary>
		/// Returns the live array, so changes made by callers affect this question.
		/// </summary>
		public CAnswerOption[] OptionsArray
		{
			get
			{
				return m_arrAnswerOptions;
			}
		}
		public int QuestionType
		{
			get
			{
				return m_iQuestType;
			}
			set
			{
				this.m_iQuestType = value;
			}
		}
		public int PicsType
		{
			get
			{
				return m_iPicsType;
			}
			set
			{
				this.m_iPicsType = value;
			}
		}
		public int QuestionGroup
		{
			get
			{
				return m_iQuestionGroup;
			}
			set
			{
				this.m_iQuestionGroup = value;
			}
		}
		public string VehicleType
		{
			get
			{
				return m_sVehicleType;
			}
			set
			{
				this.m_sVehicleType = value;
			}
		}
		public bool OmitForNI
		{
			get
			{
				return m_bOmitForNI;
			}
			set
			{
				this.m_bOmitForNI = value;
			}
		}
		internal string FileName
		{
			get
			{
				return m_sFileName;
			}
		}
		internal string VoiceOverFileName
		{
			get
			{
				return m_sVoiceOverFileName;
			}
		}
		/// <summary>
		/// Lists the option numbers (the array indices) marked correct, scanning from slot 1 up to
		/// the first null slot; with options 1 to 4 where 2 and 4 are correct it returns {2, 4}.
		/// The first pass only sizes the result.
		/// </summary>
		public int[] CorrectAnswers
		{
			get
			{
				int iIndex = 0;
				int i;

				for (i = 1; i < m_arrAnswerOptions.GetLength(0) && m_arrAnswerOptions[i] != null; i++)				
				{
					if (m_arrAnswerOptions[i].Correct == true)
					{
						iIndex++;
					}
				}
				int[] arrCorrect = new int[iIndex];
				iIndex = 0;
				for (i = 1; i < m_arrAnswerOptions.GetLength(0) && m_arrAnswerOptions[i] != null; i++)				
				{
					if (m_arrAnswerOptions[i].Correct == true)
					{
						arrCorrect[iIndex++] = i;
					}
				}
				return arrCorrect;
			}
		}
		/// <summary>
		/// Returns an all-false array with one entry per option present from slot 1 up to the first
		/// null slot, e.g. four false values for a four-answer question.
		/// </summary>
		public bool[] CheckedAnswersArray
		{
			get
			{
				int i;
				int iNoOfAnswers = 0;	/* Size of answer array.          */
				bool[] arrRightAnswers;
				/* Determine size of array to use.  */
				for(i = 1; i < m_arrAnswerOptions.GetLength(0) && m_arrAnswerOptions[i] != null; i++)
				{
					iNoOfAnswers++;
				}
				arrRightAnswers = new bool[iNoOfAnswers];
				iNoOfAnswers = 0;
				for (i=1; i < arrRightAnswers.GetLength(0); i++)
				{
					arrRightAnswers[i] = false;
				}

				return arrRightAnswers;
			}
		}
		public CQuestionId Id
		{
			get
			{
				return m_Id;
			}
			set
			{
				this.m_Id = value;
			}
		}
		public CQuestionHelp QuestionHelp
		{
			get
			{
				return m_oHelp;
			}
		}
		public bool Practice
		{
			get
			{
				return m_bPractice;
			}
			set
			{
				this.m_bPractice = value;
			}
		}
		/// <summary>
		/// Stops at the first problem: if the first line lacks &lt;AutoTestQuestion&gt;, or a later
		/// line fails ParseXMLTag, a message box is shown and false is returned. Lines containing
		/// &lt;/AutoTestQuestion&gt; are passed over, but reading goes on. The voice-over name is
		/// only stored. The file is closed however the reading ends.
		/// </summary>
		public bool CreateFromXML(string sFileName, string sVoiceOverFileName)
		{
			bool bSuccess = true;

			this.m_sFileName = sFileName;
			this.m_sVoiceOverFileName = sVoiceOverFileName;

			StreamReader objSR = File.OpenText(sFileName);
			string sLine;
			int iFind;				/* Position of '<' character.   */
			int iLineNo = 0;
			bool bInside = false;

			try
			{
				while ((sLine = objSR.ReadLine()) != null)
				{
					sLine = sLine.Trim();
					if (bInside == false)
					{
						iFind = sLine.IndexOf("<AutoTestQuestion>");
						if (iFind >= 0)
						{
							bInside = true;
							iLineNo = 1;
							continue;
						}
						else
						{
							MessageBox.Show("<AutoTestQuestion> not detected");
							bSuccess = false;
							break;
						}
					}

					iLineNo++;
					iFind = sLine.IndexOf("</AutoTestQuestion>");
					if (iFind < 0)
					{
						// A blank line, or a line whose first tag is not in the list, makes
						// ParseXMLTag return false unless an element is being continued, and this ends
						// the load.
						if (!ParseXMLTag(sLine))
						{
							MessageBox.Show("Error in parsing XML: line no " + iLineNo.ToString());
							bSuccess = false;
							break;
						}
					}
				}
			}
			finally
			{
				objSR.Close();
			}

			return bSuccess;
		}
		/// <summary>
		/// Every word must be found, and an empty list matches. When bCase is false, the words are
		/// uppercased inside the caller's own array, and SearchStringForWordMatches uppercases the
		/// text.
		/// </summary>
		public bool SearchForTextMatches(string[] arrWords, bool bQuestion, bool bOptions, bool bHelp, bool bCase, bool bWholeWord)
		{
			bool bOverallMatchFound = false;
			int i;
			string sTarget = "";

			/* If we're not matching case, convert the word list to all Uppercase for matching. */
			if(bCase == false)
			{
				for(i=0; i < arrWords.GetLength(0); i++)
				{
					arrWords[i] = arrWords[i].ToUpper();
				}
			}


			/* Determine subset of the question data which is searched (and add it to our target string                  */
			if(bQuestion == true)
			{
				// Needs slot 0 to exist; the options loop below likewise needs slots 1 to
				// QuestionType to exist.
				sTarget += m_arrAnswerOptions[0].OptionText + " ";
			}
			if(bOptions == true)
			{
				for(int x=1; x <= QuestionType; x++)
				{
					sTarget += m_arrAnswerOptions[x].OptionText + " ";
				}
			}
			if(bHelp == true)
			{
				foreach(string sHelpItem in m_oHelp.HelpItems)
				{
					sTarget += sHelpItem + " ";
				}
			}
			bOverallMatchFound = SearchStringForWordMatches(sTarget, arrWords, bCase, bWholeWord);
			return bOverallMatchFound;
		}

		/*****************************************************************/
		/* Private Methods.                                              */
		/*****************************************************************/
		private bool ParseXMLTag(string sLine)
		{
			// Returns true when the line continues an open element or its first '<...>' is a known
			// tag; any other line returns false.
			string sEndTag;				/* XML tag or </end_element_tag>. If continuation, then "" */
			int iFind, iFind2;				/* Position of '<' and '>' characters.   */
#region "array members"
			/* These start/end tag pairs and their respective indices are used to locate and analyse
			 * the commands.
			 */
			string[] arrTags =
							{ "<quest_type>",
							/*0 */	"<pics_type>",
							/*1 */	"<practice>",
							/*2 */	"<right_answers>",
							/*3 */	"<question_group>",
							/*4 */	"<vehicle_type>",
							/*5 */	"<omit_for_NI>",
							/*6 */	"<question>",		/*	Remaining elements must stay in order...  */
							/*7 */	"<answer1>",		//	Remaining elements must stay in order...  */
							/*8 */	"<answer2>",		//	Remaining elements must stay in order...  */
							/*9 */	"<answer3>",		//	Remaining elements must stay in order...  */
							/*10 */	"<answer4>",		//	Remaining elements must stay in order...  */
							/*11 */	"<answer5>",		//	Remaining elements must stay in order...  */
							/*12 */	"<answer6>",		//	Remaining elements must stay in order...  */
							/*13 */	"<Help1>",		//	Remaining elements must stay in order...  */
							/*14 */	"<Help2>",		//	Remaining elements must stay in order...  */
							/*15 */	"<Help3>",		//	Remaining elements must stay in order...  */
							/*16 */	"<HelpPic>",		//	Remaining elements must stay in order...  */
							/*17 */	"<pic1>",		//	Remaining elements must stay in order...  */
							/*18 */	"<pic2>",		//	Remaining elements must stay in order...  */
							/*19 */	"<pic3>",		//	Remaining elements must stay in order...  */
							/*20 */	"<pic4>",		//	Remaining elements must stay in order...  */
							/*21 */	"<pic5>"
							/*22 */	,"<id>",		//	Remaining elements must stay in order...  */
							/*23 */	"<section>"		//	Remaining elements must stay in order...  */
						};
#endregion

			// Tag codes are the actual positions in arrTags, counted from 0 at <quest_type>, so
			// <omit_for_NI> is 6, <question> is 7 and <section> is 24, matching the cases in
			// ProcessQuestTag; adding or moving an entry changes every later code.
			bool bParsedOk = false;
			string sTemp;

			if (m_bContinueElement == true)
			{
				// For a continued element the end tag is built from the list's spelling, so its
				// closing tag must match that case, e.g. </Help1>.
				sTemp = arrTags[m_iContinuedTagCode];
				sEndTag = sTemp.Insert(1, "/");
				ProcessQuestTag(sLine, sEndTag, m_iContinuedTagCode);
				bParsedOk = true;
			}
			else
			{
				/* Find the tags in the line. */
				iFind = 0;
				iFind2 = 0;
				iFind = sLine.IndexOf("<");
				if(iFind >= 0 )
				{
					iFind2 = sLine.IndexOf(">");
					if(iFind2 >= 0 )
					{
						 /* i.e. full start tag in this line (note: also includes end tag, in which case index non-zero) */
						sTemp = sLine.Substring(iFind,iFind2 - iFind+1);

						int x;
						/* Compare the line tags with known tags. */
						for(x=0; x < arrTags.GetLength(0) ; x++)
						{	
							// The comparison ignores case, but the end tag below is built from the
							// tag as written, so the closing tag must be spelled like the opening
							// one.
							if(String.Compare(arrTags[x], sTemp, true) == 0)
							{
								break;
							}
						}
						/* A match has been found.  If not, then the tag is not recognised and the line is skipped. */
						if(x <= arrTags.GetUpperBound(0))
						{
							// Turns "<question>" into "</question>".
							sEndTag = sTemp.Insert(1, "/");
							ProcessQuestTag(sLine, sEndTag, x);
							bParsedOk = true;
						}
					}
				}
			}
			return bParsedOk;
		}
		/// <summary>
		/// Extracts the element text and stores it by tag code; returns true when the element opens
		/// and closes on this line. The start offset assumes the start tag begins at position 0 of
		/// the trimmed line.
		/// </summary>
		private bool ProcessQuestTag(string sLine, string sEndTag, int iTagCode)
		{

			string sData;				/* Question data within an XML tag. */
			int iFind;					/* Position of an </end_element_tag>.   */
			bool bInternalLine = true;	/* Flag that the tag element data start and end on the same line   or not */

			iFind = sLine.IndexOf(sEndTag);
			if(iFind >= 0)
			{
				/* Element ends on this line, process it and extract the data. */
				if(m_bContinueElement == true)
				{
                        sData = sLine.Substring(0,iFind);     /* Continued element: the data runs from the start of the line up to the end tag. */
				}
				else
				{
                    // The start is the start-tag length, which is the end-tag length minus one.
                    // For "<quest_type>4</quest_type>" the end tag is 13 long, so the text starts
                    // at 12 and is 13 - 13 + 1 = 1 character long, giving "4".
                    sData = sLine.Substring((sEndTag.Length-1),iFind-sEndTag.Length+1);
				}
				m_bContinueElement = false;
			}
			else
			{
				/* Element does not end, append and set a flag. */
				if(m_bContinueElement == true)
				{
					// Unfinished lines keep their line break, so multi-line text keeps its line
					// breaks where a case appends it.
					sData = sLine + "\n";
				}
				else
				{
                    sData = sLine.Substring(sEndTag.Length - 1) + "\n";
				}
				m_bContinueElement = true;
				m_iContinuedTagCode = iTagCode;
				bInternalLine = false;
			}

			// Cases that use m_arrAnswerOptions need slots created by an earlier <pics_type>. The
			// question, answer and Help cases append with +=, so text from continued lines builds up.
			switch(iTagCode)
			{
				case 0:		/* "<quest_type>" */
					m_iQuestType = Convert.ToInt32(sData);
					break;
				case 1:		/* <pics_type>"  */
					m_iPicsType = Convert.ToInt32(sData);
					// Creates the option slots from the type values read so far, so <quest_type>
					// must come before <pics_type> for its count to be used.
					InitialiseAnswerArray();
					break;
				case 2:		/*"<practice>" */
					// Only exactly "1" sets the flag; any other value leaves it as it was, which
					// is false on a new object.
					if(sData == "1")
					{
						m_bPractice = true;
					}
					break;
				case 3:		/*"<right_answers>" */
					ProcessCorrectAnswers(sData);
					break;
				case 4:		/*"<question_group>" */
					m_iQuestionGroup = Convert.ToInt32(sData);
					break;
				case 5:		/*"<vehicle_type>" */
					m_sVehicleType = sData;
					break;
				case 6:		/*"<omit_for_NI>" */
					if(sData == "1")
					{
						m_bOmitForNI = true;
					}
					break;
				case 7:		/*"<question>" */
					m_arrAnswerOptions[0].OptionNumber = 0;
					m_arrAnswerOptions[0].OptionText += sData;
					break;
				case 8:		/*"<answer1>" */
					m_arrAnswerOptions[1].OptionNumber = 1;
					m_arrAnswerOptions[1].OptionText += sData;
					break;
				case 9:		/*"<answer2>" */
					m_arrAnswerOptions[2].OptionNumber = 2;
					m_arrAnswerOptions[2].OptionText += sData;
					break;
				case 10:		/*"<answer3>" */
					m_arrAnswerOptions[3].OptionNumber = 3;
					m_arrAnswerOptions[3].OptionText += sData;
					break;
				case 11:		/*"<answer4>" */
					m_arrAnswerOptions[4].OptionNumber = 4;
					m_arrAnswerOptions[4].OptionText += sData;
					break;
				case 12:		/*"<answer5>" */
					m_arrAnswerOptions[5].OptionNumber = 5;
					m_arrAnswerOptions[5].OptionText += sData;
					break;
				case 13:		/*"<answer6>" */
					m_arrAnswerOptions[6].OptionNumber = 6;
					m_arrAnswerOptions[6].OptionText += sData;
					break;
				case 14:		/*"<Help1>" */
					// HelpItems is changed in place through the returned array.
					m_oHelp.HelpItems[0] += sData;
					break;
				case 15:		/*"<Help2>" */
					m_oHelp.HelpItems[1] += sData;
					break;
				case 16:		/*"<Help3>" */
					m_oHelp.HelpItems[2] += sData;
					break;
				case 17:		/*"<HelpPic>" */
					m_oHelp.PictureFileName = sData;
					break;
				case 18:		/*"<pic1>" */
					// Pictures are shifted down one slot: <pic1> goes to the question slot 0,
					// <pic2> to answer 1, and so on.
					m_arrAnswerOptions[0].FlagPicture = true;
					m_arrAnswerOptions[0].OptionNumber = 0;
					m_arrAnswerOptions[0].PicFileName = sData;
					break;
				case 19:		/*"<pic2>" */
					m_arrAnswerOptions[1].FlagPicture = true;
					m_arrAnswerOptions[1].OptionNumber = 1;
					m_arrAnswerOptions[1].PicFileName = sData;
					break;
				case 20:		/*"<pic3>" */
					m_arrAnswerOptions[2].FlagPicture = true;
					m_arrAnswerOptions[2].OptionNumber = 2;
					m_arrAnswerOptions[2].PicFileName = sData;
					break;
				case 21:		/*"<pic4>" */
					m_arrAnswerOptions[3].FlagPicture = true;
					m_arrAnswerOptions[3].OptionNumber = 3;
					m_arrAnswerOptions[3].PicFileName = sData;
					break;
				case 22:		/*"<pic5>" */
					m_arrAnswerOptions[4].FlagPicture = true;
					m_arrAnswerOptions[4].OptionNumber = 4;
					m_arrAnswerOptions[4].PicFileName = sData;
					break;
				// These tags are recognised so that their lines parse without error, but their
				// text is dropped.
				case 23:		/* "<id>" - ignored */
					break;
				case 24:		/* "<section>" - ignored */
					break;
			}
			return bInternalLine;
		}
		/// <summary>
		/// Only numbers followed by a comma are read: "2,4," marks options 2 and 4 correct, while
		/// in "2,4" the final 4 is not read. Each number must name a slot already created.
		/// </summary>
		private void ProcessCorrectAnswers(string sCorrectAnswers)
		{
			int iStart = 0;
			int iFind;

			do
			{
				iFind = sCorrectAnswers.IndexOf(",",iStart);
				// A comma at position 0 also ends the scan.
				if(iFind > 0)
				{
					string sText = sCorrectAnswers.Substring(iStart, iFind - iStart);
					int x = Convert.ToInt32(sText);
					m_arrAnswerOptions[x].Correct = true;
					iStart = iFind+1;

				}
			}
			while (iFind > 0);
		}

		/// <summary>
		/// Creates slots 0 to QuestType, or 0 to PicsType when QuestType is 0; e.g. QuestType 4
		/// creates slots 0 to 4. With both at 0 nothing is created, and slots above the range keep
		/// their previous contents.
		/// </summary>
		private void InitialiseAnswerArray()
		{
			int imax = 0;

			if (m_iQuestType > 0)
			{
				imax = m_iQuestType + 1;
			}
			else if (m_iPicsType > 0)
			{
				imax = m_iPicsType + 1;
			}

			for (int x=0; x < imax; x++)
			{
				m_arrAnswerOptions[x] = new CAnswerOption();
			}
		}
		/// <summary>
		/// Returns true only when every word matches some piece of the target after splitting on
		/// space, comma, full stop, colon, ')', '?' and apostrophe. Only the target is uppercased
		/// here, so a direct caller passing bCase false must pass uppercase words.
		/// </summary>
		public bool SearchStringForWordMatches(string sTarget, string[] arrWords, bool bCase, bool bWholeWord)
		{
			bool result = true;

			if(bCase == false)
			{
				sTarget = sTarget.ToUpper();
			}

			string delimStr = " ,.:)?'";
			char [] delimiter = delimStr.ToCharArray();
			string [] split;
			split = sTarget.Split(delimiter);

			int iIndex = 0;
			bool bMatch;
			foreach(string target in arrWords)
			{
				bMatch = false;
				foreach(string subString in split)
				{
					iIndex = subString.IndexOf(target);

					// Whole-word mode needs the piece to equal the word; otherwise the word may
					// sit anywhere inside a piece. Example: "SPEED LIMIT?" splits into "SPEED",
					// "LIMIT" and "", and "LIM" matches only when bWholeWord is false.
					if(bWholeWord == true)
					{
						if(target == subString)
						{
							bMatch = true;
							break;
						}
					}
					else
					{
						if(iIndex >=0)
						{
							bMatch = true;
							break;
						}
					}
				}
				// One unmatched word ends the search with false.
				if(!bMatch)
				{
					result = false;
					break;
				}
			}
			return result;
		}
		#endregion
	}
}
