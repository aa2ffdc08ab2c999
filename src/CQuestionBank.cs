/*
 * Loads a test map from a line-based text file into sections stored by ordinal, then builds tests
 * from those sections. CreateFromXML must run first. It reads the bank-level tags itself and
 * passes the lines inside each Section block to a CSection. It then numbers every question slot
 * across the sections and checks the total and the sampling limits. GenerateTest and GetSequence
 * turn the sections into CTest objects of question ids, filtered by the learner's licence,
 * NorthernIreland option and chosen sections. The display methods fill Windows Forms controls, and
 * Serialize and Deserialize save and restore the whole bank as a .bin file beside the map file.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace AutoTest
{
	[Serializable]
	public class CQuestionBank
	{
		/// <summary>
		/// Sections by ordinal number - not sections[0]
		/// </summary>
		private CSection[]	m_arrSections = null;

        /// <summary>
        /// Path of the map file; set it before CreateFromXML, and it is also the base of the .bin
        /// name that Serialize writes to.
        /// </summary>
        private string m_sFileName;

		/// <summary>
		/// Highest section ordinal, from &lt;MaxSections&gt;; the sections array gets one more slot
		/// so that ordinals can index it directly.
		/// </summary>
		private int		m_iMaxSections;

		private string	m_sName;
		
		private int		m_iPassMark;
		
		private int		m_iAllottedTime;

		/// <summary>
		/// Counted by CreateFromXML over every slot of every section, unfilled slots included, so
		/// it can exceed the number of real questions.
		/// </summary>
		private int		m_iTotalNoOfQuestions;

		private int		m_iNoOfNIExemptQuestions;

		/// <summary>
		/// From the &lt;NoOfQuestions&gt; tag: how many of the drawn ids GenerateTest keeps for the
		/// test.
		/// </summary>
		private int		m_iNoOfTestQuestions;

		/// <summary>
		/// From &lt;TestSample&gt;: how many candidate ids GenerateTest tries to gather before
		/// keeping the lowest-weighted ones; the sections' MaxChoices must add up to at least this.
		/// </summary>
		private int		m_iTestSample;

		private string	m_sPartNumber;

		private int		m_iWarningTrigger;

		private string	m_sPracticeText;

		/// <summary>
		/// Raw text of &lt;TotalNoOfQuestions&gt;, compared after loading with the counted total.
		/// </summary>
		private string	m_sTotalNumberOfQuestions;



		public CQuestionBank()
		{
		}

		public CQuestion[] FullQuestionArray	
		{
			get
			{
				// Needs the total set by CreateFromXML; questions come out in section ordinal
				// order and then slot order, and the array is cut to the number actually copied.
				CQuestion[] fullarray = new CQuestion[this.TotalNoOfQuestions];
				int i = 0;
				for (int s = 0 ; s < m_arrSections.GetLength(0); s++)
				{
					if (m_arrSections[s] != null)
					{
						//A slot that no map line filled holds no question and is left out
						foreach (CQuestion q in m_arrSections[s].QuestionArray)
							if (q != null)
								fullarray[i++] = q;
					}
				}
				Array.Resize(ref fullarray, i);
				return fullarray;
			}
		}

		public string Name
		{
			get
			{
				return m_sName;
			}
		}


		public string PracticeText
		{
			get
			{
				return m_sPracticeText;
			}
		}

		public int WarningTrigger
		{
			get
			{
				return m_iWarningTrigger;
			}
		}

		public int PassMark
		{
			get
			{
				return m_iPassMark;
			}
		}

		public int AllottedTime
		{
			get
			{
				return m_iAllottedTime;
			}
		}

		public int TotalNoOfQuestions
		{
			get
			{
				return m_iTotalNoOfQuestions;
			}
		}

		public int NoOfNIExemptQuestions
		{
			get
			{
				return m_iNoOfNIExemptQuestions;
			}
		}

		public string PartNumber
		{
			get
			{
				return m_sPartNumber;
			}
		}

		/// <summary>
		/// Returns the text of the &lt;TotalNoOfQuestions&gt; tag, not a count; CreateFromXML
		/// converts it to compare.
		/// </summary>
		public string CheckTotal
		{
			get
			{
				return m_sTotalNumberOfQuestions;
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

		//Essential preload
		public bool CreateFromXML()
		{
			// Stops at the first structural error with a message box and returns false. True means
			// the map parsed, every slot got an ordinal, the check total matched and the section
			// caps can cover the test sample.
			bool bOK = true;
			if(!File.Exists(this.m_sFileName))
			{
				MessageBox.Show("CQuestionBank.CreateFromXML(): " + m_sFileName + " does not exist");
				return false;
			}

			StreamReader sr = File.OpenText(m_sFileName);

			string sLine;
			int iRawTextPosition;
			int iLineNumber = 0;
			CSection section = null;
			
            m_iNoOfNIExemptQuestions = 0;

			// Stays false until the first line is seen; that line must contain <TestMap>, or the
			// load ends at once, and an empty first line fails as well.
			bool bOnSection = false;

			while ((sLine = sr.ReadLine()) != null)
			{
                // Trimming matters because bank tag values are cut from offsets that assume the
                // opening tag starts the line.
                sLine = sLine.Trim();

                iLineNumber++;

				if(!bOnSection)
				{
					iRawTextPosition = sLine.IndexOf("<TestMap>");
					if(iRawTextPosition >= 0)
					{
						bOnSection = true;
						continue;
					}
					else
					{
						MessageBox.Show("<TestMap> not detected");
						bOK = false;
						break;
					}
				}

				//Look for section tag
				iRawTextPosition = sLine.IndexOf("<Section>");
				// A <Section> while another section is still open means that section's </Section>
				// was missing.
				if(iRawTextPosition >= 0)
				{
					//If section is not null then last section was not terminated
					if(section != null)
					{
						MessageBox.Show("</Section> not detected: line no " + iLineNumber.ToString());
						bOK = false;
						break;
					}
					section = new CSection();
					continue;
				}

				//Look for a section-terminating tag
				iRawTextPosition = sLine.IndexOf("</Section>");
				if(iRawTextPosition >= 0)
				{
					if(section != null)
					{
						// Sections are stored at their own ordinal, so <MaxSections> must come
						// before the first </Section>, and each ordinal must lie within that
						// maximum, or this index throws.
						if(m_arrSections[section.Ordinal] != null)
						{
							MessageBox.Show("Duplicate section " + section.Ordinal);
							bOK = false;
						}
						else
						{
							m_arrSections[section.Ordinal] = section;
							section = null;
						}
					}
					continue;
				}

				//If we get here we must have a tag which is a section member or (I hope) is
				//a valid contained tag
				if(section != null)
				{
					//Try for a section member
					if(section.ParseXMLTag(sLine, ref iLineNumber))
						continue;
				}
				else
				{
					iRawTextPosition = sLine.IndexOf("</TestMap>");
					if(iRawTextPosition >= 0)
						continue;

					//Try for a section containing tag
					if(ParseXMLTag(sLine, ref iLineNumber))
						continue;
				}

				MessageBox.Show("Tag not recognised: text = " + sLine + ": line no = " + iLineNumber.ToString());
				bOK = false;
				break;
			}

			//We need to add the question ordinals to the questions
            if (bOK)
            {
                // Ordinals run from 1 across sections in ordinal order, and an unfilled slot still
                // uses up a number. With three slots in section 1 and the second empty, the
                // questions get 1 and 3, and the gap is reported as Question 1-2 missing.
                m_iTotalNoOfQuestions = 0;
                for (int s = 0; s < m_arrSections.GetLength(0); s++)
                {
                    if (m_arrSections[s] != null)
                    {
                        foreach (CQuestion q in m_arrSections[s].QuestionArray)
                        {
                            if (q != null)
                            {
                                q.Id.Ordinal = ++m_iTotalNoOfQuestions;
                            }
                            else
                            {
                                MessageBox.Show("Question " +
                                                m_arrSections[s].Ordinal +
                                                "-" +
                                                ++m_iTotalNoOfQuestions +
                                                " missing");
                            }
                        }
                    }
                }
                // The counted slots must equal the check total exactly; Convert.ToInt32 gives 0
                // for a missing tag, so a bank without <TotalNoOfQuestions> fails here unless it
                // has no slots.
                if (m_iTotalNoOfQuestions != Convert.ToInt32(this.CheckTotal))
                {
                    MessageBox.Show("You do not appear to have a licence for the chosen question bank");
                    bOK = false;
                }

                if (bOK)
                {
                    // Sum of the per-section caps: with caps 5, 5 and 4, a test sample of 15 is
                    // refused because the caps allow only 14.
                    int iTotalChoices = 0;
                    foreach (CSection s in this.m_arrSections)
                    {
                        if (s != null)
                        {
                            iTotalChoices += s.MaxChoices;
                        }
                    }
                    if (iTotalChoices < m_iTestSample)
                    {
                        MessageBox.Show("Sections allow " +
                                        iTotalChoices +
                                        " choices: Test sampling needs " +
                                        m_iTestSample +
                                        ". WARNING: Looping will occur during test generation",
                                        "Inconsistent XML data",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        bOK = false;
                    }
                }
            }
                
			sr.Close();

			return bOK;

		}
		
		public void DisplayMapInListBox(ListBox lb)
		{
			// Starts at 1 because sections sit at their ordinal and slot 0 is unused.
			for(int i = 1; i < m_arrSections.GetLength(0); i++)
			{
				if(m_arrSections[i] != null)
					m_arrSections[i].DisplayMapInListBox(lb);
			}
		}

		public void GenerateTest(CTest test, CLearner lnr)
		{
			// Holds up to TestSample candidates; the loop fills it, then the lowest-weighted
			// NoOfTestQuestions of them become the test.
			CQuestionId[] ids = new CQuestionId[m_iTestSample];
			Random rnd = new Random();
			int index = 0;
			//Questions drawn since the sample last changed: once every question has been drawn and
			//none taken, no more can be had, and the test is made from the ids there are
			Hashtable htDrawn = new Hashtable();
			// Stops when enough candidates are held, or when every distinct id has been drawn
			// since the candidates last changed. A draw that lands on an empty section slot is not
			// recorded and is simply drawn again.
			while(index < m_iTestSample && htDrawn.Count < m_iTotalNoOfQuestions)
			{
				bool ok = true;
                // Section and question numbers are both 1-based, matching the ordinal-indexed
                // array and GetQuestion's slot lookup.
                int section = rnd.Next(1, m_iMaxSections + 1);
				if(m_arrSections[section] == null)
					continue;
				int question = rnd.Next(1, m_arrSections[section].TotalNoOfQuestions + 1);
				CQuestionId id = new CQuestionId(section, question);
				htDrawn[id.Text] = id;

                CQuestion q = this.GetQuestion(id);
				//A question that no map line filled is not there to be taken
				if(q == null)
					continue;
                id.Group = q.QuestionGroup;
                id.Ordinal = q.Id.Ordinal;

				// The weighting compared below and in the final sort is whatever the id holds
				// after this call; a new id starts at 0.
				lnr.GetWeighting(id);

				//Check for a duplicate
				for(int j = 0; j < index; j++)
				{
					CQuestionId chk = ids[j];
					if(chk != null)
					{
						// Equal here means the same section and question number; group, ordinal
						// and weighting are ignored.
						if(((IComparable)id).CompareTo(chk) == 0)
						{
							ok = false;
							break;
						}
					}

				}

                //No licence means practice questions only
                if (ok && ! lnr.Licenced && ! q.Practice)
                {
                    ok = false;
                }

				//Question met duplicate criteria
				if(ok)
				{
                    //Value of 0 means no group so ignore
					if(id.Group != 0 && !q.Practice)
					{
						// Only one non-practice question per group may be held. If the new one has
						// a lower weighting, it takes the older one's place, which changes the
						// candidates and so clears the drawn record. Either way it is not added
						// again below.
						for(int j = 0; j < index; j++)
						{
							CQuestionId chk = ids[j];
							if(chk != null)
							{
								//Note we may need to replace the one we have added
								//if this one has a lower weighting. Also we should check
								//for this if ok == false, but there is no point as
								//we test this later and the outcome will be the same
								if(chk.Group == id.Group)
								{
									if(id.Weighting < chk.Weighting)
									{
										ids[j] = id;
										htDrawn.Clear();
									}
									ok = false;
								}
							}
						}
					}
				}
				
				if(ok)
				{
					//Check for NI-specific question
					if(lnr.Options.NorthernIreland)
					{
						if(q.OmitForNI)
                            ok = false;
					}
				}

				// When the test carries a section list, non-practice questions must come from one
				// of those sections; practice questions pass regardless.
				if(ok && !q.Practice && test.Sections != null)
				{
					ok = false;
					foreach(int s in test.Sections)
					{
						if(s == id.Section)
						{
							ok = true;
							break;
						}
					}

				}
				
				//Check the limit on questions in this section
				if(ok && !q.Practice && test.Sections == null)
				{
					// Without a section list, a non-practice question is refused once its section
					// already holds MaxChoices candidates; practice candidates count toward that
					// total too.
					int iSectionCount = 0;
					for(int j = 0; j < index; j++)
					{
						CQuestionId chk = ids[j];
						if(chk != null)
						{
							if(chk.Section == section)
							{
								iSectionCount++;
							}
						}
					}
					if(iSectionCount + 1 > m_arrSections[section].MaxChoices)
                        ok = false;
				}

				if(ok)
				{
					// Accepting a candidate clears the drawn record, so the whole bank may be
					// drawn again for the next place.
					ids[index++] = id;
					htDrawn.Clear();
				}
			}
			Array.Resize(ref ids, index);

			bool bLooping = true;

			// Bubble sort by ascending weighting so the lowest-weighted candidates come first;
			// with one candidate or none, the inner loop does not run.
			while(bLooping)
			{
				bLooping = false;
				for(int i = 0; i < ids.GetUpperBound(0); i++)
				{
					if(ids[i].Weighting > ids[i+1].Weighting)
					{
						CQuestionId swap = ids[i+1];
						ids[i+1] = ids[i];
						ids[i] = swap;
						bLooping = true;
					}
				}
			}

			// Keeps the first NoOfTestQuestions after the weighting sort (for example 50 of 60
			// candidates), then orders those by section and question number through CQuestionId's
			// comparison.
			test.QuestionIds = new CQuestionId[Math.Min(m_iNoOfTestQuestions, index)];
			
			Array.Copy(ids, test.QuestionIds, test.QuestionIds.Length);
            
			try
			{
				Array.Sort(test.QuestionIds);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		public CTest GetSequence(CLearner lnr, bool bRandom)
		{
			// Gathers ids for filled slots in the learner's required sections, in section then
			// slot order. An unlicenced learner gets practice questions only, and omit-for-NI
			// questions are dropped when NorthernIreland is on. Each id is a new copy, so changes
			// to the test's ids do not reach the questions.
			CQuestionId[] ids = new CQuestionId[this.TotalNoOfQuestions];
			int i = 0;
			foreach(CSection sec in m_arrSections)
			{
				if(sec != null)
				{
					if(lnr.IsSectionRequired(sec.Ordinal))
					{
						foreach(CQuestion q in sec.QuestionArray)
						{
							if(q == null)
								continue;
							if( lnr.Licenced || ( ! lnr.Licenced && q.Practice))
							{
								//Check for NI-specific question
								if(!q.OmitForNI || ( q.OmitForNI && !lnr.Options.NorthernIreland))
									ids[i++] = new CQuestionId(q.Id);
							}
						}
					}
				}
			}
            
			if(i < TotalNoOfQuestions)
			{
				CQuestionId[] newarr = new CQuestionId[i];
				Array.Copy(ids, newarr, i);
				ids = newarr;
			}

			if(bRandom)
			{
				//Randomise the sequence
				Random rnd = new Random();
				// Each position is swapped with a random position anywhere in the array.
				for(i = 0; i < ids.GetLength(0); i++)
				{
					int newpos = rnd.Next(ids.GetLength(0));
					CQuestionId temp = ids[i];
					ids[i] = ids[newpos];
					ids[newpos] = temp;
				}
			}

			CTest test = new CTest();
			test.QuestionIds = ids;
			return test;
		}

		public void DisplayUnusedResources(ArrayList arrFileNames, ArrayList arrPics, ListBox lbFiles, ListBox lbPics)
		{
			// The counts run parallel to the two name lists; the sections mark usage in them, and
			// names whose count stays 0 are listed as unused.
			int[] fileCount= new int[arrFileNames.Count];
			int[] picCount = new int[arrPics.Count];

			foreach(CSection sec in m_arrSections)
			{
				if(sec != null)
					sec.MarkResourceUsage(arrFileNames, fileCount, arrPics, picCount);
			}

			ListBox.ObjectCollection	lbfiles = lbFiles.Items;
			ListBox.ObjectCollection	lbpics = lbPics.Items;

			lbfiles.Clear();
			lbpics.Clear();

			for(int i = 0; i < arrFileNames.Count; i++)
			{
				if(fileCount[i] == 0)
					lbfiles.Add(arrFileNames[i]);
			}

			for(int i = 0; i < arrPics.Count; i++)
			{
				if(picCount[i] == 0)
					lbpics.Add(arrPics[i]);
			}

		}

		public void DisplayAudioResources(
            CLearner lnr,
            ArrayList arrAudioFileNames, 
            ListBox lbFiles,
            ListBox lbAudioVoids)
		{
			// The writers start as null so the finally block closes only those that were opened;
			// any failure is shown in a message box rather than passed to the caller.
			StreamWriter sw = null;
			StreamWriter swVoids = null;
			try
			{
				int[] fileCount= new int[arrAudioFileNames.Count];

				ListBox.ObjectCollection	lbaudiovoids = lbAudioVoids.Items;

				lbaudiovoids.Clear();
			
				ListBox.ObjectCollection	lbfiles = lbFiles.Items;

				lbfiles.Clear();

				string sFileName = @"c:\ATorphans.csv";
				string sVoidsFileName = @"c:\ATvoids.csv";

				// Both CSV files are recreated on each call: one gets the audio names no section
				// marked, and the other gets a header and then whatever the sections write into
				// it.
				sw = File.CreateText(sFileName);
				swVoids = File.CreateText(sVoidsFileName);
				sw.WriteLine("ORPHANS");
				swVoids.WriteLine("VOIDS" + ",QUEST FILE" + ",AUDIO FILE ROOT");

				foreach(CSection sec in m_arrSections)
				{
					if(sec != null)
						sec.MarkAudioUsage(lnr, lbaudiovoids, arrAudioFileNames, fileCount, swVoids);
				}

				for(int i = 0; i < arrAudioFileNames.Count; i++)
				{
					if(fileCount[i] == 0)
					{
						lbfiles.Add(arrAudioFileNames[i]);
						//Create an orphans file
						sw.WriteLine(arrAudioFileNames[i]);
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
			finally
			{
				if(sw != null)
					sw.Close();
				if(swVoids != null)
					swVoids.Close();
			}
			
		}

		public void SupplySectionNameAndColour(CQuestionId id, Label lbl)
		{
			// An ordinal past the array end leaves the label untouched; section 3 named Signs with
			// question 12 shows as 3  Signs - No. 12, in the section's colour.
			if(id.Section >= m_arrSections.GetLength(0))
				return;

			CSection sec = m_arrSections[id.Section];
			if(sec != null)
			{
				lbl.Text = sec.Ordinal + "  " + sec.Name + " - No. " + id.QuestionNumber;
				lbl.BackColor = sec.Colour;
				lbl.Show();
			}
		}		


		public CTest GetTextMatches(string sWords, bool bQuestion, bool bOptions, bool bHelp, bool bCase, bool bWholeWord)
		{
			// Split with a null separator breaks the text at whitespace; each question then
			// searches for the words with the chosen options.
			string[] wordarr = sWords.Split(null);
			
			//Quick fix of ArrayList for CTest.QuestionIds
			ArrayList qidlist = new ArrayList();

			foreach(CQuestion q in FullQuestionArray)
			{
				if(q.SearchForTextMatches(wordarr, bQuestion, bOptions, bHelp, bCase, bWholeWord))
				{
					qidlist.Add(q.Id);
				}
			}
            
			// Returns null, not an empty test, when nothing matches; the test holds the questions'
			// own id objects.
			CTest test = null;
			if(qidlist.Count > 0)
			{
				test =  new CTest();
				test.QuestionIds = new CQuestionId[qidlist.Count];
				qidlist.CopyTo(test.QuestionIds);
			}
			return test;
		}

		public void DisplaySectionsInCheckedListBox(CLearner lnr, CheckedListBox clb)
		{
			// Adds one blank item per array slot, slot 0 included, so item positions equal section
			// ordinals; slot 0 then becomes the All sections entry.
			for(int i = 0; i < this.m_arrSections.GetLength(0); i++)
			{
				clb.Items.Add("", false);
			}
			
			foreach(CSection sec in this.m_arrSections)
			{
				if(sec != null)
				{
					clb.Items[sec.Ordinal] = sec.Name;
				}
			}
			clb.Items[0] = "All sections";
			// No section list on the learner means all sections, shown by ticking item 0;
			// otherwise each listed ordinal is ticked by position.
			if(lnr.Sections == null)
			{
				clb.SetItemChecked(0, true);
			}
			else
			{
				foreach(int i in lnr.Sections)
				{
					clb.SetItemChecked(i, true);
				}
			}
		}

		//This routine displays all the sections available to the learner in the box
		public void DisplaySectionsInComboBox(CLearner lnr, ComboBox cbx)
		{
			cbx.Items.Clear();

			// Without a learner list, the box shows every section in ordinal order; with one, it
			// follows the list's order.
			if(lnr.Sections == null)
			{
				for(int i = 1; i < this.m_arrSections.GetLength(0); i++)
				{
					if(this.m_arrSections[i] != null)
						cbx.Items.Add(this.m_arrSections[i].Name);
				}
			}
			else
			{
				foreach(int i in lnr.Sections)
				{
					cbx.Items.Add(GetSectionNameFromNumber(i));
				}
			}

			cbx.SelectedIndex = 0;
		}

		public string GetSectionNameFromNumber(int iSectionNo)
		{
			string str = null;
			try
			{
				// A linear scan by ordinal; the result is null when no section has that ordinal.
				foreach(CSection s in m_arrSections)
				{
					if(s != null)
					{
						if(s.Ordinal == iSectionNo)
							str = s.Name;
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Section name not found because: " + e.Message);
			}
			return str;
		}

		public int GetSectionNumberFromName(string sName)
		{
			// Returns 0 when no section has that name; the name match is exact and case-sensitive.
			int i = 0;
			try
			{
				foreach(CSection s in m_arrSections)
				{
					if(s != null)
					{
						if(s.Name == sName)
							i = s.Ordinal;
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Section number not found because: " + e.Message);
			}
			return i;
		}

		//Location method - no for loop used
		public CQuestion GetQuestion(CQuestionId id)
		{
			CQuestion q = null;
			try
			{
				// The section ordinal indexes the array directly and question numbers are 1-based,
				// so id 2-5 reads slot 4 of section 2. A bad ordinal or number is caught, shown in
				// a message box and returns null, as an unfilled slot does.
				q = m_arrSections[id.Section].QuestionArray[id.QuestionNumber - 1];
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
			return q;
		}

		//Location method - no for loop used
		public int GetSectionLimit(int iSectionNo)
		{
			// Falls back to 1 when the section cannot be read, such as a missing section or an
			// ordinal outside the array.
			int i = 1;
			try
			{
				i = m_arrSections[iSectionNo].TotalNoOfQuestions;
			}
			catch(Exception e)
			{
				MessageBox.Show("Cannot get section limit because: " + e.Message);
			}
            
			return i;
		}

		public bool Serialize()
		{
			bool bOK = true;
			// Writes beside the map file with the extension swapped, for example bank.xml to
			// bank.bin; only serialization errors are caught, so a file that cannot be created
			// throws to the caller.
			string sFileName = Path.ChangeExtension(FileName, "bin");
			FileStream fs = new FileStream(sFileName, FileMode.Create);
			BinaryFormatter bf = new BinaryFormatter();
			try
			{
				bf.Serialize(fs, this);
			}
			catch(SerializationException e)
			{
				MessageBox.Show("Error - " + e.Message);
				bOK = false;
			}
			finally
			{
				fs.Close();
			}
			return bOK;

		}

		public static CQuestionBank Deserialize(string sFileName)
		{
			CQuestionBank bank = null;
            sFileName = Path.ChangeExtension(sFileName, "bin");
			// Opened before the try, so a missing or locked .bin file throws to the caller instead
			// of returning null.
			FileStream fs = new FileStream(sFileName, FileMode.Open);
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				// The binder limits which types the stream may name; a refusal arrives as the
				// SerializationException caught below.
				bf.Binder = new CBankBinder();
                bank = (CQuestionBank)bf.Deserialize(fs);
            }
			catch(SerializationException e)
			{
				MessageBox.Show("Failed to deserialize. Reason: " + e.Message);
				bank = null;
			}
			catch(Exception e)
			{
				MessageBox.Show("Error: " + e.Message);
				bank = null;
			}
			finally
			{
				if(fs != null)
					fs.Close();
			}
			return bank;
		}

		private bool ParseXMLTag(string sLine, ref int iLineNumber)
		{
			string[] arrTags =
				{
					"<Name>",
					"<NoOfQuestions>",
					"<PassMark>",
					"<AllottedTime>",
					"<MaxSections>",
					"<PartNumber>",
					"<TestSample>",
					"<WarningTrigger>",
					"<PracticeText>",
					"<TotalNoOfQuestions>"
				};

			bool bTagFound = false;

			int iLTA = 0;

			int iRTA = 0;

			// The tag runs from the first '<' to the first '>' on the line and is matched
			// case-insensitively. Its position in the list is the code that ProcessTestMapTag
			// switches on, so the list order and the switch cases must stay in step.
			iLTA = sLine.IndexOf("<");

			if(iLTA >= 0)
			{
				iRTA = sLine.IndexOf(">");
				if(iRTA >= 0)
				{
					//First, detect the required tag as we will need to create
					//the correct close tag as there are some duplicates
					string sTag = sLine.Substring(iLTA, (iRTA - iLTA + 1));
					int iCount = 0;
					for(; iCount < arrTags.GetLength(0); iCount++)
					{
						if(String.Compare(arrTags[iCount], sTag, true) == 0)
							break;
					}

					//If this tag is not a section tag the count will not exceed upper bound
					if(iCount <= arrTags.GetUpperBound(0))
					{
						// The end tag is the matched text with '/' inserted after '<', keeping the
						// line's own letter case.
						bTagFound = this.ProcessTestMapTag(sLine, sTag.Insert(1, "/"), iCount);
					}
				}
			}

			return bTagFound;
		}

		private bool ProcessTestMapTag(string sLine, string sEndTag, int iTagCode)
		{
			string sValue = "";
			int iRTA;

			bool bOK = true;

			iRTA = sLine.IndexOf(sEndTag);

			if(iRTA > 0)
			{
				// The value starts where the opening tag ends, which is the end tag's length minus
				// one. For <PassMark>43</PassMark> it starts at 10, the end tag sits at 12 and the
				// length is 12 - 11 + 1 = 2, giving 43. This needs the opening tag at the start of
				// the line.
				sValue = sLine.Substring(sEndTag.Length - 1, (iRTA - sEndTag.Length + 1));
			}
			else
			{
				MessageBox.Show("CSection.ProcessSectionTag(): End tag " + sEndTag + " missing");
				bOK = false;
			}

			if(bOK)
			{
			
				// Numeric tags go through Convert.ToInt32, so non-numeric text throws out of the
				// load instead of returning false.
				switch(iTagCode)
				{
					case 0:
						this.m_sName = sValue;
						break;
					case 1:
						this.m_iNoOfTestQuestions = Convert.ToInt32(sValue);
						break;
					case 2:
						this.m_iPassMark = Convert.ToInt32(sValue);
						break;
					case 3:
						this.m_iAllottedTime = Convert.ToInt32(sValue);
						break;
					case 4:
						this.m_iMaxSections = Convert.ToInt32(sValue);
						// One slot more than the maximum so sections can sit at their ordinal; a
						// second <MaxSections> tag replaces the array and drops the sections
						// already stored.
						this.m_arrSections = new CSection[m_iMaxSections + 1];
						break;
					case 5:
						this.m_sPartNumber = sValue;
						break;
					case 6:
						this.m_iTestSample = Convert.ToInt32(sValue);
						break;
					case 7:
						this.m_iWarningTrigger = Convert.ToInt32(sValue);
						break;
					case 8:
						this.m_sPracticeText = sValue;
						break;
					case 9:
						this.m_sTotalNumberOfQuestions = sValue;
						break;
					default:
						break;
				}
			}

			return bOK;
		}

		/// <summary>Lets a question bank file name only the program's own types and the System.Drawing
		/// structures they hold (a section's colour, an answer's rectangles), so that the formatter builds no
		/// other type from a changed file</summary>
		private class CBankBinder : SerializationBinder
		{
			/// <summary>
			/// Ignores the assembly name in the stream: the type name is looked up in this
			/// program's assembly, then only the two listed System.Drawing types in that library's
			/// assembly, and anything else throws.
			/// </summary>
			public override Type BindToType(string sAssemblyName, string sTypeName)
			{
				Type type = typeof(CQuestionBank).Assembly.GetType(sTypeName);
				if(type == null && (sTypeName == "System.Drawing.Color" || sTypeName == "System.Drawing.Rectangle"))
					type = typeof(System.Drawing.Color).Assembly.GetType(sTypeName);
				if(type == null)
					throw new SerializationException(sTypeName + " is not a question bank type");
				return type;
			}
		}

    }
}
