/*
 * Holds one row of the decision table: an event and a value to match, the labels to go to on a
 * match and on a miss, a label to push for a later pull, an action with its value, and an end-stop
 * flag. Fields are set only by the constructor and exposed read-only. CDecisionTable.GetAction
 * calls IsMatch and then reads the branch labels, action and flags, and the two display methods
 * render the same nine fields in the same order.
 */
namespace AutoTest
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for cDTRow.
    /// Decision table is composed of rows, each row has an event, 
    /// something that can validate the event and an action that is to be
    /// programmed in any way one sees fit, but ultimately it isn't conditional on an "if" rather
    /// the decision table is the "if" and the action (or in intent driven programming does the action)
    /// but often the action isn't the final action but a link that can be used in "pull" in cases where
    /// repetition and using numbers to track which say, answer on the graphic is being reported on,
    /// are going to be needed later.  The decision table mechanism can do this without adding complexity
    /// that separate from the table logic itself.
    /// </summary>
    [ Serializable() ]
    public class CDTRow : System.Object 
    {

      private string m_sLabel;
      private Event m_Event;
      private long m_lEventValue;
      private string m_sPopLabel;
      private string m_sNextTrue;
      private string m_sNextFalse;
      private Action m_Action;
      private long m_lActionValue;
      private bool m_bEndStop;

      // Constructor, and only available means of setting the values, since they are all of publc strings and enums and
      // therefore can be accessed more convenientl by m_xxx style, we have to ensure here that the mandatory strings
      // are non-zero length (sometimes an empty action string can be used to say do nothing but keep the decision table
      // flow going).
      public CDTRow(string sLabel,
                    Event Event,
                    long lEventValue,
                    string sNextTrue,
                    string sNextFalse,
                    string sPopLabel,
                    Action Action,
                    long lActionValue,
                    bool bEndStop) {
        // No argument is checked and each is stored as given; GetAction treats an empty NextFalse
        // or PopLabel as unset, so unused labels need empty strings rather than null.
        m_sLabel = sLabel;
        m_Event = Event;
        m_lEventValue = lEventValue;
        m_sNextTrue = sNextTrue;
        m_sNextFalse = sNextFalse;
        m_sPopLabel = sPopLabel;
        m_Action = Action;
        m_lActionValue = lActionValue;
        m_bEndStop = bEndStop;
      }

      //the label that the "pop" command points to (not data, that is just a reference
      // to a point in the table which is acted on if the row rings true with the
      // action being the "pop" command)
      public string PopLabel {
        // GetAction reads this only after a failed match and pushes it for a later pull when it is
        // not empty.
        get{ return m_sPopLabel; }
      }

      // the label to be moved to as a result of a positive determination of the match
      // of the event (like "LookedAtWrongAnswer" might be to get it onto the deceision
      // chain so it can branch off elsewhere, rather than just allowing the deceison
      // to be made at a fixed point in the table)
      public string NextTrue {
        // Besides a row label, this may be cont or pull, which GetAction resolves instead of
        // looking up.
        get { 
          return m_sNextTrue;
        }
      }

      // the opposite of NextTrue, but redundant if not used, since if nothing to do in
      // the False case we can just go to the deceision chain's next row
      public string NextFalse {
        // An empty value makes GetAction fall through to the next row in the table's sort order.
        get{ return m_sNextFalse; }
      }

      // the actaion to run when there is a row match between the user state and teh decision table row
      public Action Action {
       // GetAction returns this only when the row matches.
       get { return m_Action; } 
      }

      // a value that can be set as a count to the zaltatia programming style decision logic
      // table, to use as an indexer for the AutoTest classes (index back into arrays is
      // used to get at the xml defintion of the tasks without further searching for the 
      // item we seek when we really need constant and very fast access to in the trial)
      public long ActionValue {
        // Copied into CDecisionTable.ActionValue when the row matches.
        get { return m_lActionValue; }
      }

      // if it all goes bad, don't do anything (not that there can be bad as the decision chain
      // will eventually have an else link anyway, usually to "do nothing" and stop interational
      // learner events make the trigger for the "row" of decpsions in the decision chain.
      public bool EndStop {
        // Checked only when the row fails to match; GetAction then stops the walk and returns
        // NoMatch.
        get { return m_bEndStop; }
      }

      // so that a string can be tested as a label in the decision chain
      // (like "pull" "pop" "cont" "home" "general_intro" etc).
      public string Label {
        // Fall-through and cont look this label up as a table key, so it must equal the key the
        // row was added under.
        get{ return m_sLabel; }
      }

      /// <summary>
      /// Takes an event from the learning environment and if the event matches
      /// this row, it returns true.  But why do we have to play with strings?
      /// Ah, as usual, the *** Zaltatia, I thought, and where it is in the programming,
      /// we do the same, we type a string in to see if it runs, 
      /// </summary>
      /// <param name="Event"></param>
      /// <param name="lEventValue"></param>
      /// <returns></returns>
      public bool IsMatch(Event Event, long lEventValue) {
        bool bResult = false;
        // A row whose event is None matches any event and value. Otherwise both must be equal, so
        // a row for event E with value 3 matches (E, 3) but not (E, 4).
        if((m_Event == Event && m_lEventValue == lEventValue) || m_Event == Event.None) {
          bResult = true;
        }
        return bResult;
      }

    #region IntentGUIDE
    /// <summary>
    /// Used by AutoTest.Discoverer
    /// </summary>
    /// <returns></returns>
      public ListViewItem GetListViewItem() {
        // Sub-items follow the same field order as GetControlTexts, so the list view's columns
        // must be laid out in that order.
        ListViewItem lvi = new ListViewItem(m_sLabel);
        lvi.SubItems.Add(Enum.GetName(typeof(Event), m_Event));
        lvi.SubItems.Add(m_lEventValue.ToString());
        lvi.SubItems.Add(m_sNextTrue);
        lvi.SubItems.Add(m_sNextFalse);
        lvi.SubItems.Add(m_sPopLabel);
        lvi.SubItems.Add(Enum.GetName(typeof(Action), m_Action));
        lvi.SubItems.Add(m_lActionValue.ToString());
        lvi.SubItems.Add(m_bEndStop.ToString());
        return lvi;
      }

    /// <summary>
    /// Used in the old oculographic version of discoverer
    /// </summary>
    /// <returns></returns>
      public string[] GetControlTexts() {
        // Nine entries, indexes 0 to 8, in the same order as the list view sub-items, with the
        // enums as names, the numbers as decimal text and the flag as True or False.
        string[] sText = new string[9];

        sText[0] = m_sLabel;
        sText[1] = Enum.GetName(typeof(Event), m_Event);
        sText[2] = m_lEventValue.ToString();
        sText[3] = m_sNextTrue;
        sText[4] = m_sNextFalse;
        sText[5] = m_sPopLabel;
        sText[6] = Enum.GetName(typeof(Action), m_Action);
        sText[7] = m_lActionValue.ToString();
        sText[8] = m_bEndStop.ToString();

        return sText;
      }
    #endregion // IntentGUIDE
    }
}
