/*
 * Carries the context sent with an event: the learner, a question index, a history index and a
 * position relative to the task. The position is four flags, and setting any one of them clears
 * the other three, so at most one is ever true.
 */
namespace AutoTest {
    using System;
    /// <summary>
    /// Summary description for AutoTestEventArgs.
    /// </summary>
    public class AutoTestEventArgs : EventArgs {
        private CLearner m_oLearner;
        private int m_iQuestionIndex;
        private int m_iHistoryIndex;		// index into CLearner.History to be current, or else -1 for latest, or -2 for no setting
        private bool m_bBeforeStart;		// the brain should set exactly one of these
        private bool m_bAtStart;
        private bool m_bAtEnd;
        private bool m_bAfterEnd;
        
        public AutoTestEventArgs() {
        }

        public int QuestionIndex {
            get{ return m_iQuestionIndex; }
            set{ m_iQuestionIndex = value; }
        }

        /// <summary>
        /// A new instance holds 0 here, which names the first history entry rather than the -2 "no
        /// setting" marker, so senders must set it explicitly.
        /// </summary>
        public int HistoryIndex {
            get{ return m_iHistoryIndex; }
            set{ m_iHistoryIndex = value; }
        }

        public bool BeforeStart {
            get{ return m_bBeforeStart; }
            // Assigning false clears all four flags, leaving none set.
            set{ m_bBeforeStart = value; m_bAtStart = false; m_bAtEnd = false; m_bAfterEnd = false; }
        }

        public bool AtStart {
            get{ return m_bAtStart; }
            set{ m_bBeforeStart = false; m_bAtStart = value; m_bAtEnd = false; m_bAfterEnd = false; }
        }

        public bool AtEnd {
            get{ return m_bAtEnd; }
            set{ m_bBeforeStart = false; m_bAtStart = false; m_bAtEnd = value; m_bAfterEnd = false; }
        }

        public bool AfterEnd {
            get{ return m_bAfterEnd; }
            set{ m_bBeforeStart = false; m_bAtStart = false; m_bAtEnd = false; m_bAfterEnd = value; }
        }

        public CLearner Learner {
          get{ return m_oLearner; }
          set{ m_oLearner = value; }
        }
    }
}
