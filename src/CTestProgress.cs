/*
 * Tracks one learner's pass through a test. BindToTest creates one result per question id, and
 * GetNextQuestion and GetPreviousQuestion move a shared index through those results, skipping any
 * that the flagged or incomplete filter excludes. Each step fetches the question from CLearner.QB
 * and raises m_dgQuestionEvent with start or end markers. Setting FullSequence, FlaggedSequence or
 * IncompleteSequence resets the index to -1 and announces BeforeStart, so the next forward step
 * lands on the first eligible question. In review, search or sequence mode, moving past either end
 * wraps around; when no result is eligible, the step ends where it began, with no question. Counts,
 * score and pass are recomputed from the results on every read, and GetTestCopy and
 * GetErrorReviewProgress build fresh progress objects for repeats and error review.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace AutoTest
{
	#region CTestProgress
	/// <summary> Contains all the state and recorded information gathered for a test</summary>	
	[Serializable]
	public class CTestProgress
	{
		// Holds recorded question data
		private CQuestionResult [] m_oResults;	
	
		// Index of tested question to display
		private int m_iIndex;		

		// Indicates whether test is standard or in practice mode
		private bool m_bPractice;	

		// Indicates whether to use a limited sequence based on flagging
		private bool m_bFlaggedSequence;	// Indicates whether a collection of only flagged questions are to be use
		private bool m_bIncompleteSequence;	// Indicates whether a collection of only incomplete questions are to be use

		private bool m_bTimedOut;			// Indicates whether test timed-out or ended normally

		private bool m_bRepeated;			// Indicates whether test is a second or subsequent repeat 

		// Holds date and time of last record change
		private DateTime m_dtTimeStamp;	

		// Error reviewing
		private bool m_bReview = false;		// indicates whether error review active

		/// <summary>
		/// Review, Search and Sequence each make navigation wrap past either end; Review and Search
		/// also decide the label colour.
		/// </summary>
		private bool m_bSearch;				// Search in place
		private bool m_bSequence;			// Indicates whether the question base sequencing mode is being used
		private bool m_bRandom;				// Indicates whether a question base sequence should be used randomly

		/// <summary> Constructor </summary>
		public CTestProgress()
		{
		}
		#region delegate methods
		/// <summary> Event raised when the position in the sequence of questions changes</summary>
		public event QuestionEventHandler m_dgQuestionEvent;
		#endregion
		#region properties
		#region FullSequence
		/// <summary> Setting whether the complete set of questions should be used</summary>
		public bool FullSequence
		{
			// True only when neither filter is on; assigning the property clears both filters and
			// resets the position through FirePreTestEvent.
			get{return m_bFlaggedSequence==false && m_bIncompleteSequence==false;}
			set
			{
				// Ensure a sequence is reset
				FirePreTestEvent();

				// Indicates whether to use a limited sequence based on flagging
				m_bFlaggedSequence = false;
				m_bIncompleteSequence =false;
			}
		}
		#endregion
		#region FlaggedSequence
		/// <summary> Flags whether a sub-sequence based on flagging should be used</summary>
		public bool FlaggedSequence
		{
			// Assigning selects the flagged filter and clears the incomplete one, so the two
			// filters never apply together.
			set
			{
				// Ensure a sequence is reset
				FirePreTestEvent();

				// Indicates whether a collection of only flagged questions are to be use
				m_bFlaggedSequence = true;

				// remove incomplete flag - only one reset condition can apply
				m_bIncompleteSequence = false;
			}
			get
			{
				return m_bFlaggedSequence;
			}
		}
		#endregion
		#region	IncompleteSequence	
		/// <summary> Flags whether a sub-sequence based on incompleteness should be used</summary>
		public bool IncompleteSequence
		{
			// Mirror of FlaggedSequence: assigning selects the incomplete filter and clears the
			// flagged one.
			set
			{
				// Ensure a sequence is reset
				FirePreTestEvent();

				// Indicates whether a collection of only incomplete questions are to be use
				m_bFlaggedSequence = false;
				m_bIncompleteSequence = true;
			}
			get
			{
				return m_bIncompleteSequence;
			}
		}
		#endregion
	
		#region Bound

		/// <summary> Checks test results has been initialised to a set of questions on a test</summary>
		public bool BoundToTest
		{
			// False until BindToTest or CreateFromArrayList fills the results, or until a copy
			// method builds them; the counts, Score and Pass read the array directly and need it
			// bound.
			get{return m_oResults!=null;}
		}
		#endregion

		/// <summary>Property indicating the last current question result</summary>
		public CQuestionResult CurrentResult
		{
			get
			{
				CQuestionResult oAns = null;
				// The index is -1 after a reset, so both bounds are checked here before reading.
				if (m_iIndex >=0 && m_iIndex<=m_oResults.GetUpperBound(0))
					oAns = this.GetQuestionResult(m_iIndex);
				return oAns;
			}
		}
		

		#region Practice
		/// <summary>Set/Get whether the learner is studying in practice mode</summary>
		public bool Practice
		{
			get{return m_bPractice;}
			set{m_bPractice = value;}
		}
		#endregion

		#region No of questions on a test
		/// <summary> Number of questions on the test</summary>
		public int NoOfQuestions
		{
			get
			{ 
				return m_oResults.GetLength(0);
			}
		}
		#endregion

		#region No of complete questions on a test
		/// <summary>Number of all answered questions on a test based upon current progress values</summary>
		public int NoOfCompleteQuestions
		{
			get
			{ 
				int iAns = 0;
				foreach(CQuestionResult oResult in m_oResults)
				{
					if (oResult.Complete)
						iAns++;
				}
				return iAns;
			}
		}
		#endregion

		#region No of incomplete questions on a test
		/// <summary>Number of all unanswered questions on a test based upon current progress values</summary>
		public int NoOfIncompleteQuestions
		{
			get
			{ 
				// Each result is counted by exactly one of the complete or incomplete counts, so
				// the two always add up to NoOfQuestions.
				int iAns = 0;
				foreach(CQuestionResult oResult in m_oResults)
				{
					if (!oResult.Complete)
						iAns++;
				}
				return iAns;
			}
		}
		#endregion

		#region No of flagged questions on a test
		/// <summary>Number of all flagged questions on a test based upon current progress values</summary>
		public int NoOfFlaggedQuestions
		{
			get
			{ 
				int iAns = 0;
				foreach(CQuestionResult oResult in m_oResults)
				{
					if (oResult.Flagged)
						iAns++;
				}
				return iAns;
			}
		}
		#endregion

		#region Question number text
		/// <summary>Helper method to introduce question number in sequence</summary>
		public string QuestionNumberText
		{
			get
			{
				// Built from the zero-based index, so index 4 of 10 results reads "Question 5 of
				// 10"; the total counts every result, even when a filter hides some.
				return "Question " + (m_iIndex+1) + " of " + m_oResults.GetLength(0);
			}
		}
		#endregion

		#region Threshold pass mark
		/// <summary> Indicates whether the learner's score is above the pass mark threshold</summary>
		public bool Pass
		{
			get
			{
				bool bAns = false;
				// A score equal to the pass mark counts as a pass; the mark comes from the loaded
				// question bank through CLearner.QB.
				if (Score >= CLearner.QB.PassMark)
					bAns = true;
				return bAns;
			}
		}
		#endregion

		#region Score
		/// <summary> Count of all correct answered questions on a test</summary>
		public int Score
		{
			get
			{
				int iAns=0;
				
				// Each Correct result adds one; the same flag decides which results
				// GetErrorReviewProgress takes.
				foreach(CQuestionResult oResult in m_oResults)
				{
					if (oResult.Correct)
						iAns++;
				}
				return iAns;
			}
		}
		#endregion

		#region TimedOut
		public bool TimedOut
		{
			set{m_bTimedOut = value;}
			get{return m_bTimedOut;}
		}
		#endregion

		#region Review
		public bool Review
		{
			set{m_bReview = value;}
			get{return m_bReview;}
		}
		#endregion
		public bool Search
		{
			set{m_bSearch = value;}
			get{return m_bSearch;}
		}
		#region Sequence
		public bool Sequence
		{
			set{m_bSequence = value;}
			get{return m_bSequence;}
		}
		#endregion

		#region Random
		public bool Random
		{
			set{m_bRandom = value;}
			get{return m_bRandom;}
		}
		#endregion

		#region Current question result

		/// <summary>
		/// Gets or sets whether the current question was answered correctly
		/// </summary>
		public bool CurrentQuestionResult
		{
			get{
				bool bAns = false;
				// When no question is current, the getter gives false and the setter drops the
				// value.
				if (this.CurrentResult != null)
					bAns = this.CurrentResult.Correct;
				return bAns;}
			set{
				if (this.CurrentResult != null)
					this.CurrentResult.Correct = value;}
		}
		#endregion

		#region Repeated

		/// <summary> Checks state of repeated structure for current test</summary>
		public bool Repeated
		{
			get{return m_bRepeated;}
			set{m_bRepeated = value;}
		}
		#endregion
		#region TimeStamp
		/// <summary> Property get method to access last recorded timestamp</summary>
		public string TimeStamp
		{
			// Shows the time last set by StampDateTime; before any stamp it formats DateTime's
			// default value.
			get{
				// Format: 08-03-08 02:15
				return m_dtTimeStamp.ToString("dd-MM-yy HH:mm");}
		}
		#endregion
		#endregion
		#region methods

		#region GetQuestionResult

		/// <summary> Accesses specific recorded object for a question from a sequence counter</summary>
		/// <returns>The recorded object whatever the current state</returns>
		public CQuestionResult GetQuestionResult(int iSequenceNumber)
		{
			CQuestionResult oAns=null;
			// Null when the results are unbound or the number is past the last result; the number
			// is a zero-based sequence position, not a question number.
			if (m_oResults!= null && iSequenceNumber <=m_oResults.GetUpperBound(0))
				oAns = m_oResults[iSequenceNumber];
			return oAns;
		}
		#endregion

		#region BindToTest

		/// <summary> Creates test result structure for a test object</summary>
		public void BindToTest(CTest test)
		{
			// Reset results array
			int iSize = test.QuestionIds.GetLength(0);
			
			// Since just building, no change notification is being sent
			m_oResults = new CQuestionResult[iSize];
			// Results follow the order of the test's question ids; the index and the listeners are
			// not touched here.
			for (int iPosn=0;iPosn<iSize;iPosn++)
				m_oResults[iPosn] = new CQuestionResult(test.QuestionIds[iPosn]);

			// Overall test mode legislation
			this.Practice = test.Practice;
		}
		#endregion

		#region GetNextQuestion
		/// <summary> Retrieve an instance of next available question</summary>
		public CQuestion GetNextQuestion()
		{
			CQuestion oAns=null;

			// check incoming data
			if (BoundToTest)			
			{			 
				// "access current recorded progress details for question"
				CQuestionResult oResult = null;

				// search for next available question
				int iPosn;
				int iStart = m_iIndex;
				// The index is advanced first and kept in step with iPosn, so a match leaves
				// m_iIndex on it and no match leaves it at the result count. With 5 results, no
				// filter and index 3, the call lands on 4 and marks AtEnd; the next call finds
				// nothing, leaves 5 and marks AfterEnd.
				for (iPosn = ++m_iIndex ; iPosn<m_oResults.GetLength(0) ;iPosn++ )
				{
					oResult  =  m_oResults[m_iIndex];
				
					// Flagged - need this apply if indexer is to be added
					if (this.FlaggedSequence == false && this.IncompleteSequence == false ||
						(this.FlaggedSequence == true && oResult.Flagged == true) ||
						(this.IncompleteSequence == true && oResult.Complete == false ))
					{
						oAns =  CLearner.QB.GetQuestion(oResult);
						break;
					}
					m_iIndex++;	
				}

				// throw event if appropriate
				AutoTestEventArgs e = new AutoTestEventArgs();
				// Only one marker is set per call, checked in this order, so with a single result
				// index 0 reports AtStart rather than AtEnd.
				if (m_iIndex == 0)
					e.AtStart = true;
				else if ( m_iIndex == m_oResults.GetUpperBound(0))
					e.AtEnd = true;
				else if ( m_iIndex == m_oResults.GetLength(0))
				{
					e.AfterEnd = true;
					// In review, search or sequence mode the end wraps: the index goes back to -1,
					// and a recursive call returns the first eligible question and fires its own
					// event before this one fires. A search that began at the start has seen every
					// result, so it does not wrap; with none eligible the index goes back to where
					// the step began and no question is returned.
					if (this.Review || this.Search || this.Sequence)
					{							
						m_iIndex=-1;
						if (iStart >= 0)
							oAns = GetNextQuestion();
						if (oAns == null)
							m_iIndex = iStart;
						e.AtStart = true;
					}					
				}

				// Fire event to listeners
				if(m_dgQuestionEvent!=null)
					m_dgQuestionEvent(this,e);
			}
			return oAns;
		}
		#endregion

		#region GetPreviousQuestion
		/// <summary> Retrieve an instance of previous available question</summary>
		public CQuestion GetPreviousQuestion()
		{
			CQuestion oAns=null;

			// check incoming data
			if (BoundToTest)			
			{			 
				// "access current recorded progress details for question"
				CQuestionResult oResult = null;
				
				// search for next available question
				int iPosn;
				int iStart = m_iIndex;
				// Mirror of the forward search: the index is decremented first, and when nothing
				// matches it is left at -1.
				for (iPosn = --m_iIndex ; iPosn>=0 ;iPosn-- )
				{
					oResult  =  m_oResults[m_iIndex];
				
					// Flagged - need this apply if indexer is to be added
					if (this.FlaggedSequence == false && this.IncompleteSequence == false ||
						(this.FlaggedSequence == true && oResult.Flagged == true) ||
						(this.IncompleteSequence == true && oResult.Complete == false ))
					{
						oAns =  CLearner.QB.GetQuestion(oResult);
						break;
					}
					m_iIndex--;	
				}

				// throw event if appropriate
				AutoTestEventArgs e = new AutoTestEventArgs();
				if (m_iIndex == 0)
					e.AtStart = true;
				else if ( m_iIndex == m_oResults.GetUpperBound(0))
					e.AtEnd = true;
				else if ( m_iIndex == -1)
				{
					e.BeforeStart = true;
					if (this.Review || this.Search || this.Sequence)
					{							
						// Setting the index to the count makes the recursive call start from the
						// last result, so stepping back past the start wraps to the end; as going
						// forward, a search that began at the end does not wrap, and with none
						// eligible the index goes back to where the step began.
						m_iIndex=m_oResults.GetLength(0);
						if (iStart < m_oResults.GetLength(0))
							oAns = GetPreviousQuestion();
						if (oAns == null)
							m_iIndex = iStart;
						e.AtEnd = true;
					}					
				}

				// Fire event to listeners
				if(m_dgQuestionEvent!=null)
					m_dgQuestionEvent (this,e);
			}
			return oAns;
		}
		#endregion

		#region GetCopy
		/// <summary> Returns a repeated copy of this test with fresh results</summary>
		public CTestProgress GetTestCopy()
		{
			// Only practice mode and the question ids carry over. Each new result is made from its
			// question id, the index starts at -1 and no listeners are attached, and the copy is
			// marked Repeated.
			CTestProgress oAns = new CTestProgress();
			int iCount = m_oResults.GetLength(0);
						
			// Simple handle copy (privare member)
			oAns.m_bPractice = this.m_bPractice;

			// Indicate that test is repeated 
			oAns.Repeated = true;

			// Transfer result data (question indexes are also transferred - see CQuestionResult class)
			oAns.m_iIndex = -1;
			oAns.m_oResults = new CQuestionResult[iCount];

			// Copy all contents of the array		
			for (int iPosn=0;iPosn<iCount;iPosn++)
				oAns.m_oResults[iPosn] = new CQuestionResult(m_oResults[iPosn]);

			return oAns;
		}
		#endregion

		/// <summary>Create an instance of this test progress object comprising details of all incorrect from this 
		/// object</summary>
		public CTestProgress GetErrorReviewProgress()
		{
			CTestProgress oAns = null;
			int iMax;

			// Get total no of questions			
			iMax = m_oResults.GetLength(0);
			
			// Count no of incorrect objects
			int iCount = 0;
			// The first pass sizes the array and the second fills it in original order: with 10
			// results of which 3 are not Correct, the copy holds those 3. When every result is
			// correct, null is returned instead of an empty progress.
			foreach (CQuestionResult oResult in m_oResults)
			{
				if (!oResult.Correct)
					iCount++;
			}

			// Create copy
			if (iCount>0)
			{
				oAns = new CTestProgress();

				// Simple handle copy (private member)
				oAns.m_bPractice = true;
				oAns.Review = true;

				// Transfer result data
				oAns.m_iIndex = -1;
				oAns.m_oResults = new CQuestionResult[iCount];

				iCount = 0;
				foreach (CQuestionResult oResult in m_oResults)
				{
					if (!oResult.Correct)
					{
						oAns.m_oResults[iCount++] = new CQuestionResult(oResult);
					}
				}

			}
			return oAns;
		}

		#region SupplyQuestionNoText
		/// <summary> Helper method to supply label with question sequence no</summary>
		public void SupplyQuestionNoText(Label lbl)
		{
			lbl.Text = this.QuestionNumberText;
			// Colour precedence is review, then search; sequence mode has no colour of its own.
			if (this.Review)
				lbl.ForeColor = System.Drawing.Color.Red ;
			else if (this.Search)
				lbl.ForeColor = System.Drawing.Color.Blue ;
			else
				lbl.ForeColor = System.Drawing.Color.Black ;
		}
		#endregion

		#region SupplyQuestionHeaderText
		/// <summary> Helper method to supply label with the header text for the current mode</summary>
		public void SupplyQuestionHeaderText(Label lbl)
		{
			// The same precedence picks the header text; Random only adds its suffix when Sequence
			// is set.
			if (this.Review)
			{
				lbl.ForeColor = System.Drawing.Color.Red ;
				lbl.Text = "Error review";
			}
			else if (this.Search)
			{
				lbl.ForeColor = System.Drawing.Color.Blue ;
				lbl.Text = "Search results";
			}
			else if (this.Sequence)
			{
				lbl.ForeColor = System.Drawing.Color.Black ;
				lbl.Text = CLearner.QB.Name + " - Question bank";
				if(this.Random)
					lbl.Text += " (random)";
			}
			else
			{
				lbl.ForeColor = System.Drawing.Color.Black ;
				lbl.Text = CLearner.QB.Name;
			}
		}
		#endregion

		#region RemoveQuestionEventDelegates
		public void RemoveQuestionEventDelegates()
		{
			// Remove all event handlers
			if (m_dgQuestionEvent != null)
				m_dgQuestionEvent =null;
		}
		#endregion

		#region StampDateTime
		/// <summary> Provides access to change question result records - supplies a means for this class to stamp the 
		/// time of the last recorded change</summary>
		public void StampDateTime()
		{
			// Records local time, which TimeStamp formats.
			m_dtTimeStamp = DateTime.Now;
		}
		#endregion

		#region RegisterWeightings
		/// <summary> Adds one to the weighting of each question answered correctly, indexed by its ordinal, so that
		/// GenerateTest, which keeps the lowest weightings, favours the questions not yet answered correctly</summary>
		public void RegisterWeightings(int[] arrWeightings)
		{
			foreach (CQuestionResult oResult in m_oResults)
			{
				if (oResult.Correct)
					arrWeightings[oResult.Ordinal]++;
			}
		}
		#endregion

		#region ID search
		/// <summary>Finds an object instance in the collection based upon id attributes and selects that instance</summary>
		public bool SearchAndSet(CQuestionId id)
		{
			bool bAns = false;
			for(int iPosn=0;iPosn<m_oResults.GetLength(0);iPosn++)
			{
				// Matches on section and question number only and takes the first match. The index
				// moves without raising an event; with no match it stays unchanged and false is
				// returned.
				if(id.Section == m_oResults[iPosn].Section && id.QuestionNumber == m_oResults[iPosn].QuestionNumber)
				{
					bAns = true;
					m_iIndex = iPosn;
					break;
				}
			}
			return bAns;
		}
		#endregion

		#region CreateFromArrayList
		/// <summary>Construct an object instance from an arraylist. Used by the search to create an error vehcile</summary>
		public void CreateFromArrayList(ArrayList al)
		{
			m_oResults = new CQuestionResult [al.Count];
			// CopyTo copies references, so every element must be a CQuestionResult, and clearing
			// CheckedArray below changes the same objects the caller's list holds.
			al.CopyTo(m_oResults);
			// Set up like an error review: practice and review on, and index -1 so the first
			// forward step lands on element 0.
			this.m_bPractice = true;
			this.m_bReview = true;
			this.m_iIndex = -1;			
			
			// Clear checked array of each result
			foreach (CQuestionResult oResult in m_oResults)
			{
				for (int iPosn=0;iPosn<oResult.CheckedArray.GetLength(0);iPosn++)
					oResult.CheckedArray[iPosn] = false;
			}
		}
		#endregion
		#region FirePreTestEvent
		/// <summary> Helper method to fire method to initialise test</summary>
		private void FirePreTestEvent()
		{
			// Test has reset - restore pointer to initial value
			m_iIndex = -1;
			
			// Fire event to listeners
			AutoTestEventArgs e = new AutoTestEventArgs();
			// Listeners get BeforeStart; the null check lets the sequence be changed with nobody
			// subscribed.
			e.BeforeStart = true;
			if(m_dgQuestionEvent!=null)
				m_dgQuestionEvent (this,e);
		}
		#endregion
		#endregion
	}
	#endregion
}
