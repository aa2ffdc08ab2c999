/*
 * Describes one answer choice of a question in serializable form: its number, its text or picture
 * file, its screen rectangles and whether it is correct.
 */
namespace AutoTest
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;


    [Serializable]
    public class CAnswerOption {
        private int m_iOptionNumber;
        /// <summary>
        /// CQuestion assigns the text and the picture name while it parses; nothing assigns the
        /// rectangles, so they keep their defaults.
        /// </summary>
        private string m_sOptionText;
        private string m_sPicFileName;
        private Rectangle m_rectText;
        private Rectangle m_rectPic;
        private bool m_bCorrect;
        private bool m_bPicture;

        public CAnswerOption() {
        }

        public int OptionNumber {
          get{ return m_iOptionNumber; }
          set{ m_iOptionNumber = value; }
        }

        public string OptionText {
          get{ return m_sOptionText; }
          set{ m_sOptionText = value; }
        }

        public string PicFileName {
          get{ return m_sPicFileName; }
          set{ m_sPicFileName = value; }
        }

        public bool FlagPicture {
            get{ return m_bPicture; }
            set{ m_bPicture = value; }
        }

        public bool Correct {
            get{ return m_bCorrect; }
            set{ m_bCorrect = value; }
        }
    }
}
