/*
 * Describes a test as an array of question ids, a practice flag and an optional list of section
 * ordinals; Restricted is true exactly when that list is set. CTestProgress.BindToTest reads
 * QuestionIds and Practice to build its results, and DisplayTestInListBox shows the ids.
 */
using System;
using System.Windows.Forms;
namespace AutoTest
{
	/// <summary> The details of a test. Using serialisation this provides a means to exchange a set of test
	/// questions between different instances of assessment systems on same or different machines. </summary>
	[Serializable]
	public class CTest
	{
		#region constructor
		public CTest()
		{	
		}
		#endregion
		
		#region variables
		private CQuestionId[] m_arrQuestionIds = null	;	// Holds section and question numbers of questions in the test
		private bool m_bPractice;							// Is whether test is in practice mode
		private int[] m_arrSections = null;					// Indicates which sections of question bank are related to this test
															// if null all sections are to be used to extract questions
		#endregion

		#region properties
		/// <summary>Questions in the test</summary>
		public CQuestionId[] QuestionIds
		{
			get{return m_arrQuestionIds;}		
			set{m_arrQuestionIds = value;}
		}

		#region Practice
		/// <summary> Set/get whether the learner is studying the test in practice mode</summary>
		public bool Practice
		{
			get{return m_bPractice;}
			set{m_bPractice = value;}
		}
		#endregion

		#region Restricted
		/// <summary> Property indicating whether the test is restricted relative to full question bank</summary>
		public bool Restricted
		{
			// Derived only from Sections, so assigning null to Sections lifts the restriction.
			get{return m_arrSections != null;}
		}
		#endregion

		#region Sections
		/// <summary> Restricts the set of questions that can be considered for inclusion to those whose associated
		/// section ordinal appears in this array</summary>
		public int [] Sections
		{
			get{return m_arrSections;}
			set{m_arrSections = value;}
		}
		#endregion
		#endregion

		#region methods
		/// <summary> Fills the specified listbox with space delimited strings representing the questions in the test
		/// with their group and weighting</summary>
		public void DisplayTestInListBox(ListBox lb)
		{
			// clear the listbox
			ListBox.ObjectCollection lbItems = lb.Items;
			lbItems.Clear();
			// QuestionIds must be set. Each row holds the id text, its group padded to three
			// digits and its weighting, and the list is emptied first so the rows are rebuilt each
			// time.
			foreach (CQuestionId oId in QuestionIds)
			{
				lbItems.Add(oId.Text + "  " + oId.Group.ToString("d3") + "  " + oId.Weighting);			
			}
		}
		#endregion
	}
}
