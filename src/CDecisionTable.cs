/*
 * Runs a task's flow as a table of rows keyed by label. Initialise must run first: it creates the
 * pull stack, which is not serialized, and makes the first key the current row. Each GetAction
 * call then walks from the current row, testing rows against the event until one matches, an
 * end-stop row fails, the last row fails with no NextFalse, or a label is missing. It leaves the current row where the next call will
 * resume. The labels cont and pull are resolved during the walk instead of being looked up, and
 * the remaining methods edit the table or fill Windows Forms controls from it.
 */
namespace AutoTest
{
    using System;
    using System.Windows.Forms;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Summary description for CDecisionTable.
    /// A decision table is a large set of rows, each having some event that must happen for
    /// the row to succeed (operationally the events are detector triggers such as crossing a
    /// line, area or zone) that if true is the action to take and the next row to look at, but
    /// when false is just a link to the next row to look at.  Decision tables are effectively a
    /// means of programming the task logic (one decision table per task), however they are also
    /// the programming metholdology used by Zaltatia and therefore borrow from it's inherent methods.
    /// Patterns within the table, such as reverting in one action to an earlier label point (these
    /// pattern elements are "cont" {continue}, "pop" and "pull") give the sub-routine capability
    /// that the Zaltatia design naturally used (many funcion calls there were unavoidable given that
    /// the main design constraint was to communicate the task in plain language to a non-programmer
    /// that had subject matter knowledge of the task).
    /// </summary>
    [ Serializable() ]
    public class CDecisionTable : System.Object 
    {
      /// <summary>
      /// A SortedList with the default comparer orders labels as culture-aware strings, and
      /// fall-through to the next row follows that order, so row10 comes before row2.
      /// </summary>
      private SortedList m_Table = new SortedList();
      private string m_sCurrentRow;
      // The event value is passed through from Decide calls so that the learner can class it by the corresponding
      // action in a meaningful way (eg, area id passed as event value, followed by actions to do something, or pull
      // to the logic need to use the learner and start the learner over).  The Decide acton chain allows return
      // return codes that can pass values, so not all actions are of from 'learner makes decision based on detetor feedback'
      // but instead can be vars used to control the learner which is brought into the decision cycle beyond learner-as-repsondent.
      private long m_lActionValue;
      // The stack is used in the manner of a software sub-routine, with a label called "pop" (Zaltatia did not have a way of returning without going
      // through more commands), rather than looking for a row with the next command, any row can have a "pop" instruction
      // which pushes the label onto the stack, the stack in actually a list that is algorithically limited to one space and
      // is really just acting as a variable that tells cont where to go.
      // The stack can be loaded from anywhere in the table, but is read back by a "cont" or "pull" action.
      [ NonSerialized() ] private bool m_bContinueAction;
      /// <summary>
      /// This is null after deserialization until Initialise runs, because it is marked
      /// NonSerialized.
      /// </summary>
      [ NonSerialized() ] private ArrayList m_arrStack;

      public CDecisionTable() {
      }

      public long ActionValue {
        get{ return m_lActionValue; }
      }

      public string CurrentRow {
        get{ return m_sCurrentRow; }
      }

      public bool ContinueAction {
        get{ return m_bContinueAction; }
        set{ m_bContinueAction = value; }
      }

      public void AddRow(string sKey, CDTRow row) {
        // A duplicate or null label throws from SortedList.Add.
        m_Table.Add(sKey, row);
      }

      public void DeleteRow(string sKey) {
        m_Table.Remove(sKey);
      }

      public void DeleteRange(int nStart, int nEnd) {
        // Removes by position from the end backwards so that the earlier indexes stay valid; a bad
        // index shows its message and the loop goes on.
        for(int nRow = nEnd; nRow >= nStart; nRow--) {
          try{ 
            m_Table.RemoveAt(nRow);
          } catch (Exception e) {
            MessageBox.Show(e.Message);
          }
        }
      }

      public bool IsRowPresent(string sKey) {
        return m_Table.ContainsKey(sKey);
      }

      public int GetDTLength() {
        return m_Table.Count;
      }

      public Action GetAction(Event Event, long lEventValue) {
        Action retAction = Action.NoAction;
        CDTRow dTRow = null;

        // Cleared on every call, so it reports only a cont taken during this call.
        ContinueAction = false;
        bool bSuccess = false;
        while(!bSuccess) {
          // If the current label has no row, the walk ends and returns NoAction, and dTRow keeps
          // the row tested last.
          if(m_Table[m_sCurrentRow] != null) {
            dTRow = (CDTRow)m_Table[m_sCurrentRow];
            bSuccess = dTRow.IsMatch(Event, lEventValue);
            // On a match the walk stops here and keeps this row's action and value, and the next
            // call starts from NextTrue.
            if(bSuccess) {
              retAction = dTRow.Action;
              m_lActionValue = dTRow.ActionValue;
              m_sCurrentRow = dTRow.NextTrue;
            }
            else {
              // A failing end-stop row still stops the walk with NoMatch, but the current row
              // still moves on below, so the next call starts past it.
              if(dTRow.EndStop) {
                retAction = Action.NoMatch;
                bSuccess = true;
              }
              if(dTRow.NextFalse != "") {
                m_sCurrentRow = dTRow.NextFalse;
              }
              else {
                // With no NextFalse, steps to the following row in sort order; on the last row the
                // current row is left unchanged and the walk ends with NoAction.
                int nIndex = m_Table.IndexOfKey(dTRow.Label);
                if(++nIndex < m_Table.Count) {
                  CDTRow dTNextRow = (CDTRow)m_Table.GetByIndex(nIndex);
                  if(dTNextRow != null)
                    m_sCurrentRow = dTNextRow.Label;
                }
                else {
                  bSuccess = true;
                }
              }
              // The failing row's PopLabel is pushed, also when it falls through. Insert at 0 and
              // RemoveAt 0 make the stack last in, first out.
              if(dTRow.PopLabel != "") {
                m_arrStack.Insert(0, dTRow.PopLabel);
              }
            }
            // cont moves to the row after the one just tested in sort order and sets
            // ContinueAction; if that row is the last, the current label stays cont.
            if(bSuccess &&  m_sCurrentRow == "cont") {
              int nIndex = m_Table.IndexOfKey(dTRow.Label);

              if(++nIndex < m_Table.Count) {
                dTRow = (CDTRow)m_Table.GetByIndex(nIndex);
                if(dTRow != null) {
                  m_sCurrentRow = dTRow.Label;
                  ContinueAction = true;
                }
              }
            }
            // pull replaces the label with the most recently pushed label. With an empty stack it
            // shows a message and the label stays pull, and unless a row has that label, the next
            // lookup ends the walk.
            if(m_sCurrentRow == "pull") {
              if(m_arrStack.Count > 0) {
                m_sCurrentRow = (string)m_arrStack[0];
                m_arrStack.RemoveAt(0);
              } else {
                MessageBox.Show("Pop/pull stack empty at " + dTRow.Label);
              }
            }
          }
          else {
            bSuccess = true;
          }
        }
        // A current label that is not in the table is reported here, after the action has been
        // chosen, and that action is still returned.
        if(!m_Table.ContainsKey(m_sCurrentRow)) {
          MessageBox.Show("Label " + m_sCurrentRow + (dTRow != null ? "at " + dTRow.Label : "") + "not found");
        }
        return retAction;
      }

    #region IntentGUIDE
    /// <summary>
    /// Puts all the enumerated events in a combobox, for intent-driven decision table input.
    /// Haven't really got intent-driven decision table settandard input under control yet though.
    /// </summary>
    /// <param name="cb">The combobox to fill</param>
      public static void FillEventsCombi(ComboBox cb) {
        cb.Items.Clear();
        foreach(String s in Enum.GetNames(typeof(Event)))
          cb.Items.Add(s);
        cb.SelectedIndex = 0;
      }

    /// <summary>
    /// This is never called at the moment, it will if we ever get round to doing decision table visual access to
    /// the action "methods" (there aren any actual methods in the classes pattern kind of way at the moment, but they
    /// do exist by another term, which is this static enum used in a switch statement, but satisfies the zaltatia presets
    /// condition that we can use a fixed and metalanguage for describing the tasks until such time as Use-Case can
    /// be properly introduced).
    /// </summary>
    /// <param name="cb">The combobox to fill</param>
      public static void FillActionCombi(ComboBox cb) {
        cb.Items.Clear();
        foreach(String s in Enum.GetNames(typeof(Action)))
          cb.Items.Add(s);
        cb.SelectedIndex = 0;
      }

    /// <summary>
    /// Used in the old oculographic version of AutoTest.Discoverer - now probably redundant.
    /// </summary>
    /// <param name="cb">The combobox to fill</param>
      public void FillRowLabelsCombi(ComboBox cb) {
        IList list = m_Table.GetKeyList();
        cb.Items.Clear();

        for(int d = 0; d < m_Table.Count; d++)
          cb.Items.Add(list[d]);
      }

      public void FillListView(ListView lv) {
        // BeginUpdate and EndUpdate hold off redrawing while every row is added, and the wait
        // cursor covers the same span.
        lv.BeginUpdate();
        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
        lv.Items.Clear();

        for(int d = 0; d < m_Table.Count; d++) {
          CDTRow dTRow = (CDTRow)m_Table.GetByIndex(d);
          lv.Items.Add(dTRow.GetListViewItem());
        }
        lv.EndUpdate();
        System.Windows.Forms.Cursor.Current = Cursors.Default;
      }

      public CDTRow GetRowFromKey(string sKey) {
        // The SortedList indexer yields null for a missing label instead of throwing.
        return (CDTRow)m_Table[sKey];
      }
    #endregion // IntentGUIDE

      public void Initialise() {
        // A fresh stack drops any labels still pushed from an earlier run.
        m_arrStack = new ArrayList(); // over-rule temp access to stack
        // GetKey(0) throws ArgumentOutOfRangeException when the table is empty, so rows must be
        // added before this call.
        m_sCurrentRow = m_Table.GetKey(0).ToString();
      }
    }
}
