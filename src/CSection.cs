/*
 * Builds one question-bank section from XML lines that are passed one at a time to ParseXMLTag.
 * ParseXMLTag recognises a known opening tag and hands the line to ProcessSectionTag, which sets
 * the name, ordinal, colour, question count or maximum choices, or adds a question through
 * CreateQuestionMapEntry. Each map line loads a question file from the Quest folder and stores it
 * in the question array under its 1-based question number. The ordinal and the question count must
 * therefore be parsed before any map line. DisplayMapInListBox later lists the loaded questions
 * with section and sequence prefixes.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace AutoTest
{
	/// <summary> Holds all the data associated with a section of a learner's question bank. </summary>
	[Serializable]
	public class CSection
	{													
		/// <summary>
		/// Each map entry's section number is compared with this value, and a map line whose id
		/// names another section is rejected.
		/// </summary>
		private int m_iOrdinal;			// Position of section in the question bank
		private string m_sName;			// name the section is also the directory that it's files are kept in
		private int m_iMaxChoices;		// Maximum number of answer choces for any question in the section
		private int m_iTotalNoOfQuestions;	// no of questions in this section
		private Color m_Colour;				// Colour of background of question
		/// <summary>
		/// Allocated by the TotalNoOfQuestions tag; slot n-1 holds question n, and slots that no
		/// map line fills stay null.
		/// </summary>
		private CQuestion[] m_arrQuestions;	// Handle to array of questions

		public CSection()
		{	
		}	

		/// <summary>Populate this instance based on contents of a section tag. A section instance must be completely 
		/// defined by all its tags before any other role tags.</summary>
		public bool ParseXMLTag(string sLine,ref int iLineNumber)
		{
			bool bAns = false;
			string [] arrTags = new String [] {"<Name>","<Ordinal>","<Color>","<TotalNoOfQuestions>","<MaxChoices>","<Map>"};			
			int		iFirstPosn =0;
			int		iLastPosn =0;

			// The tag runs from the first '<' to the first '>', so "<Ordinal>3</Ordinal>" yields
			// "<Ordinal>"; that tag's index in arrTags becomes the code ProcessSectionTag switches
			// on.
			iFirstPosn = sLine.IndexOf("<");
			if (iFirstPosn >=0)
			{
				iLastPosn = sLine.IndexOf(">");
				if (iLastPosn >=0)
				{
					string sTagItem = sLine.Substring(iFirstPosn,iLastPosn-iFirstPosn+1);

					// Fetch tag constant from array
					int iTagPosn;
					for (iTagPosn=0;iTagPosn<arrTags.GetLength(0);iTagPosn++)
					{
						if (String.Compare(arrTags[iTagPosn],sTagItem,true)==0)
							break;
					}

					// When nothing matches (the comparison ignores case), the loop leaves iTagPosn
					// equal to the array length, so false means the line is not a section tag;
					// true means only that the tag was recognised.
					if (iTagPosn<= arrTags.GetUpperBound(0))
					{
						ProcessSectionTag(sLine,sTagItem.Insert(1,"/"),iTagPosn);
						bAns = true;
					}
				}
			}
			return bAns;
		}

		#region properties
		
		public int Ordinal{
			get{return m_iOrdinal;}
		}
		
		public string Name{
			get{return m_sName;}
		}

		public CQuestion[] QuestionArray{
			get{return m_arrQuestions;}
		}

		public int TotalNoOfQuestions{
			get{return m_iTotalNoOfQuestions;}
		}
		
		public int MaxChoices{
			get{return m_iMaxChoices;}
		}
		
		public Color Colour{
			get{ return m_Colour;}
		}
		#endregion

		/// <summary> Fills the specified listbox with space delimited strings representing the question sequence in the 
		/// section; a slot that no map line filled is left out.</summary>
		public void DisplayMapInListBox(ListBox lb)
		{
			ListBox.ObjectCollection lbItems = lb.Items;
			string sPrefix = m_iOrdinal.ToString ("d2") + "-";
			for (int iPosn=0;iPosn<m_arrQuestions.GetLength(0);iPosn++)
			{
				if (m_arrQuestions[iPosn] == null)
					continue;
				string sItem;
				// strip directory from filename
				string sFilename = m_arrQuestions[iPosn].FileName;
				// Drops everything up to the first slash, so question 1 of section 3 stored as
				// "Quest/a.xml" becomes "03-001  a.xml"; items are appended to whatever the list
				// already holds.
				sFilename = sFilename.Substring (sFilename.IndexOf ('/')+1);	
				sItem = sPrefix + (iPosn+1).ToString ("d3") + "  " + sFilename;
				lbItems.Add (sItem);
			}
		}

		/// <summary> Counts, for each question of the section, its XML file and each picture it names (question,
		/// answers and help) against the admin tool's lists of files on disk.</summary>
		public void MarkResourceUsage(ArrayList arrFileNames, int[] arrFileCount, ArrayList arrPics, int[] arrPicCount)
		{
			foreach (CQuestion oQuestion in m_arrQuestions)
			{
				if (oQuestion == null)
					continue;
				CountUsage(arrFileNames, arrFileCount, oQuestion.FileName);
				foreach (CAnswerOption oOption in oQuestion.OptionsArray)
				{
					if (oOption != null && oOption.FlagPicture)
						CountUsage(arrPics, arrPicCount, "pics/" + oOption.PicFileName);
				}
				if (oQuestion.QuestionHelp.PictureFileName != null)
					CountUsage(arrPics, arrPicCount, "pics/" + oQuestion.QuestionHelp.PictureFileName);
			}
		}

		/// <summary> Counts each voice-over file that FormQuest plays for a question and its text answers; a name
		/// missing from the list is added to the voids list and written to the voids file.</summary>
		public void MarkAudioUsage(CLearner lnr, ListBox.ObjectCollection lbVoids, ArrayList arrAudioFileNames, int[] arrFileCount, StreamWriter swVoids)
		{
			string sLanguage = "-" + lnr.VoiceOverLanguage.Substring(0, 2) + ".wav";
			foreach (CQuestion oQuestion in m_arrQuestions)
			{
				if (oQuestion == null)
					continue;
				for (int iOption = 0; iOption <= oQuestion.QuestionType; iOption++)
				{
					// Option 0 is the question itself, with no letter: "-a" is option 1 and so on.
					string sSuffix = iOption == 0 ? "" : "-" + (char)('a' + iOption - 1);
					string sName = oQuestion.VoiceOverFileName + sSuffix + sLanguage;
					if (!CountUsage(arrAudioFileNames, arrFileCount, sName))
					{
						lbVoids.Add(sName);
						swVoids.WriteLine(sName + "," + oQuestion.FileName + "," + oQuestion.VoiceOverFileName);
					}
				}
			}
		}

		/// <summary> Adds one to the count of the list entry that names the file, ignoring case as Windows
		/// does; returns false when no entry names it.</summary>
		private static bool CountUsage(ArrayList arrNames, int[] arrCount, string sName)
		{
			bool bFound = false;
			for (int i = 0; i < arrNames.Count; i++)
			{
				if (String.Compare((string)arrNames[i], sName, true) == 0)
				{
					arrCount[i]++;
					bFound = true;
				}
			}
			return bFound;
		}

		/// <summary> Processes a section tag (other than role tags) which are specific to this section only</summary>
		private bool ProcessSectionTag(string sLine, string sEndTag, int iTagCode)
		{
			string sData = "";
			int iEndTagPosn;
			bool bAns = true;
			iEndTagPosn = sLine.IndexOf(sEndTag);
			if (iEndTagPosn>0)
			{							
				// The opening tag must start the line, because its length (end tag length minus
				// one) is used as the start index: "<Name>Signs</Name>" gives start 6, end tag at
				// 11 and data "Signs". The end tag search is case-sensitive, so both tags must be
				// written alike.
				sData = sLine.Substring(sEndTag.Length -1, iEndTagPosn-(sEndTag.Length-1));
			}
			else
			{
				MessageBox.Show ("CSection.ProcessSectionTag(): End tag "+sEndTag+" missing");
				bAns = false;
			}
			if (bAns)
			{
				string [] arrBits;

				switch (iTagCode)
				{																
					case 0:
						// section name
						m_sName = sData;
						break;
					case 1: 
						// Ordinal or position that the section occurs within the roll
						m_iOrdinal = Convert.ToInt32 (sData);
						break;
					case 2:
						// Three comma-separated numbers give an RGB colour; anything else, such as
						// a single word that makes arrBits[1] fail, falls back to a named colour
						// built from the whole text.
						arrBits = sData.Split(new char[]{','});
						try
						{
							m_Colour = Color.FromArgb(Convert.ToInt32 (arrBits[0]),Convert.ToInt32 (arrBits[1]),Convert.ToInt32 (arrBits[2]));
						}
						catch
						{
							m_Colour = Color.FromName(sData);
						}
						break;

					case 3:
						// Total no of questions in this section
						m_iTotalNoOfQuestions = Convert.ToInt32 (sData);
						// Allocate the array
						m_arrQuestions = new CQuestion [m_iTotalNoOfQuestions];
						break;
					case 4:
						// Maximum number of answer choces for any question in the section
						m_iMaxChoices = Convert.ToInt32 (sData);
						break;
					case 5:
						// Map tag holds list of identifiers for questions that should be used in the question bank mapped to 
						// question sequence numbers within this section.
						if (!CreateQuestionMapEntry(sData))
							bAns = false;
						break;
				}
			}
			return bAns;
		}

		/// <summary>Creates a new entry in the question maps or for a question associated with a specific 
		/// section. The first item holds the map index, the second section and question numbers concatenated. The 
		/// third item is the relative path of the question file containing the question with appropriate section and 
		/// question numbers</summary>
		private bool CreateQuestionMapEntry(string sTagText)
		{		
			bool bAns = false;
			string sPath = "";
			string sWeighting = "";
			int p1=0,p2=0;
			
			// The tag text is id,file[,weighting]: "x,q7,2" gives path Quest/q7.xml and weighting
			// "2", and "x,q7" gives the same path with an empty weighting. With no comma, or a
			// comma in first place, the path stays empty and the existence check reports it.
			p1 = sTagText.IndexOf(',');
			if (p1>0)
			{
				p1++;
				p2 = sTagText.IndexOf(',',p1);								
				if (p2>0)
				{
					sPath = "Quest/" + sTagText.Substring(p1,p2-p1)+".xml";
					p2++;
					sWeighting = sTagText.Substring(p2);
				}
				else
					sPath = "Quest/" + sTagText.Substring(p1)+".xml";
			}

			if (p1<0 || !File.Exists(sPath))
				MessageBox.Show(sPath + " does not exist");
			else
			{
				CQuestionId oId = CQuestionId.CreateFromText(sTagText);				
				// The id must name this section and a question number no higher than the allocated
				// count; a repeated number overwrites the question stored earlier.
				if (oId!=null && oId.Section == m_iOrdinal && oId.QuestionNumber<=m_iTotalNoOfQuestions)
				{				
					// Instantiate it
					CQuestion oQuestion = new CQuestion();
					if (oQuestion.CreateFromXML(sPath,sWeighting))
					{
						// Set question id
						oQuestion.Id = oId;
						m_arrQuestions[oId.QuestionNumber-1] = oQuestion;
						bAns = true;
					}
				}
				if (!bAns)
					MessageBox.Show("CreateQuestionMapEntry(): error in map index \""+sTagText+"\" for section "+m_iOrdinal);
			}
			return bAns;
		}
	}
}
