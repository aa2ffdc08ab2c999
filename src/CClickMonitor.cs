/*
 * Records the clicks a learner makes while a clip plays, each with a playback position and a
 * score, and detects clicking that is too regular or too frequent. Initialise runs before each
 * clip, and LogClick fills the arrays and sets the invalid flag. Reading ScoreMessage totals the
 * scores and sets how many clicks the review will replay. StartClickReview then rewinds the
 * review, IsClickReviewEvent releases clicks as playback passes them, and Paint draws either all
 * the clicks or only those released.
 */
namespace AutoTest {
    using System.Windows.Forms;

    public class CClickMonitor {
    #region Fields (11) 

        private const int MAX_CLICKS = 39;
        private const int MAX_CLICKS_ON_DISPLAY_LINE = 39;
        private const int MAX_SAMPLE = 4;
        private const int MAX_DEVIATION = 3;

        private int m_iClickCount;
        private int m_iClickReviewCount;
        private int m_iClickReviewLimit;
        /// <summary>
        /// Sized MAX_CLICKS + 1 so that the click which crosses the limit can still be stored at
        /// index MAX_CLICKS.
        /// </summary>
        private long[] m_arrPositions = new long[MAX_CLICKS + 1];
        private int[] m_arrScore = new int[MAX_CLICKS + 1];
        private bool m_bClickReviewInProgress;
        private bool m_bClicksInvalid;

    #endregion Fields 

    #region Constructors (1) 

    public CClickMonitor() {
    }

    #endregion Constructors 

    #region Properties (1) 

    /// <summary>
    /// Returns a message indicating the total score based on click pattern
    /// </summary>
    public string ScoreMessage {
      get {
        string sMsg = "";

        // Reading this property is what sets the review limit, so it must be read before a review
        // runs.
        m_iClickReviewLimit = m_iClickCount;

        if(!m_bClicksInvalid) {
          int iPrev = 0;
          int iTotal = 0;
          // Walks the scores from the end and adds each value at which a run stops rising,
          // ignoring repeats: scores 2, 5, 3 read backwards as 3, 5, 2, which gives 5 plus the
          // final 2, so 7.
          for(int z = m_iClickCount - 1; z >= 0; z--) {
            if(m_arrScore[z] > iPrev) {
              iPrev = m_arrScore[z];
            } else if(m_arrScore[z] < iPrev) {
              iTotal += iPrev;
              iPrev = m_arrScore[z];
            }
          }
          iTotal += iPrev;
          sMsg = "You have scored " + iTotal.ToString() + " on this clip";
        } else {
          sMsg = "You have been penalised for clicking rhythmically or too many times. You score 0 points";
        }
        return sMsg;
      }
    }

    #endregion Properties 

    #region Methods (6) 

    // Public Methods (6) 

    public void Initialise() {
      m_iClickCount = 0;
      m_bClickReviewInProgress = false;
      m_bClicksInvalid = false;
    }

    public void StartClickReview() {
      m_iClickReviewCount = 0;
      m_bClickReviewInProgress = true;
    }

    public bool IsWideDisplay() {
      return (m_iClickCount > MAX_CLICKS); 
    }

    public bool LogClick(long lPosition, int iScore) {
      bool bSuccess = false;

      if(!m_bClicksInvalid) {
        if(m_iClickCount < MAX_CLICKS) {
          m_arrPositions[m_iClickCount] = lPosition;
          m_arrScore[m_iClickCount++] = iScore;

          // With five or more clicks, takes the four intervals between the last five positions.
          // Positions 1000, 1500, 2001, 2500, 3002 give intervals 502, 499, 501, 500, a spread of
          // 3, which is within MAX_DEVIATION and marks the clicks rhythmic.
          if(m_iClickCount > MAX_SAMPLE) {
            long[] arrDiff = new long[MAX_SAMPLE];

            int p = m_iClickCount;
            for(int x = 0; x < MAX_SAMPLE; x++) {
              long lDiff = m_arrPositions[--p];

              lDiff -= m_arrPositions[p - 1];
              arrDiff[x] = lDiff;
            }
            long lMin = int.MaxValue;
            long lMax = 0;

            for(int i = 0; i < MAX_SAMPLE; i++) {
              lMin = lMin > arrDiff[i] ? arrDiff[i] : lMin;
              lMax = lMax > arrDiff[i] ? lMax : arrDiff[i];
            }
            if((lMax - lMin) <= MAX_DEVIATION) {
              m_arrScore[m_iClickCount - 1] = 6;
              m_bClicksInvalid = true;
            }
          }
          bSuccess = true;
        } else {
          // When MAX_CLICKS clicks are already stored, the next one still goes in at index
          // MAX_CLICKS with score 6 and invalidates the clip; every later click returns false.
          m_bClicksInvalid = true;
          m_arrPositions[m_iClickCount] = lPosition;
          m_arrScore[m_iClickCount++] = 6;
          bSuccess = true;
        }
      } else if(m_iClickCount < MAX_CLICKS) {
        m_arrPositions[m_iClickCount] = lPosition;
        m_arrScore[m_iClickCount++] = 6;
        bSuccess = true;
      }
      return bSuccess;
    }

    public void Paint(ImageList imageList, PaintEventArgs e, long lPosition) {
      System.Drawing.Graphics graphicsObj = e.Graphics;
      int iX = 0;
      int iY = 0;

      // During review, scores double as ImageList indexes; otherwise index 7 is drawn for every
      // click, so the list needs at least eight images. Icons sit 16 pixels apart and wrap to a
      // second row for indexes above MAX_CLICKS.
      for(int d = 0; d < (m_bClickReviewInProgress ? m_iClickReviewCount : m_iClickCount); d++) {
        iX = d * 16;
        iY = 4;
        if(d > MAX_CLICKS) {
          iX = (d - MAX_CLICKS - 1) * 16;
          iY = 28;
        }
        graphicsObj.DrawImage(imageList.Images[m_bClickReviewInProgress ? m_arrScore[d] : 7], iX, iY, 16, 16);
      }
    }

    public bool IsClickReviewEvent(long lPosition) {
      bool bResult = false;

      // Advances by at most one click per call, even when playback has already passed several
      // recorded positions.
      if(m_bClickReviewInProgress && m_iClickReviewCount < m_iClickReviewLimit && lPosition >= m_arrPositions[m_iClickReviewCount]) {
          m_iClickReviewCount++;
          bResult = true;
      }
      return bResult;
    }

    #endregion Methods 
  }
}
