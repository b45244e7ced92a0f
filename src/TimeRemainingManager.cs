/*
 * Runs the game countdown and its on-screen notices. Reset builds a descending list of milestones
 * from PlayerData.Instance.GameTime, starts the timer at the first entry and points the index at
 * the next. Update decrements the time only while no IroomPlayerController exists or it reports
 * IsVrReady. It starts MessagePrint whenever the remaining time drops below the next milestone,
 * and starts EndDemo at zero. EndDemo fades in a final panel showing the GameManager score, then
 * calls GameOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using ValriTo.ImmotionRoom.LittleBoots.VR.PlayerController;
using ValriTo.ImmotionRoom.LittleBoots.VR.Girello;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Valrito.ToachMove
{
    public class TimeRemainingManager : MonoBehaviour
    {
        /// <summary>
        /// Looked up again every frame in Update, so a controller created or destroyed later is
        /// picked up.
        /// </summary>
        private IroomPlayerController m_player;
        /// <summary>
        /// Enabled on Start and disabled when the demo ends; it stays null if no player exists at
        /// Start.
        /// </summary>
        private GameObject            m_virtualGirello;

        private float m_currentTime;

        /// <summary>
        /// Index of the next milestone to announce.
        /// </summary>
        private int   m_currentIdx;
        private int[] m_timeMilestones;


        public float CurrentTime
        {
            get { return m_currentTime; }
        }
        public int[] TimeMilestones
        {
            get { return m_timeMilestones; }
        }

        void Start()
        {
            m_player         = FindObjectOfType<IroomPlayerController>();
            m_virtualGirello = (m_player != null) ? m_player.GetComponentInChildren<TrackingServiceVirtualGirello>().gameObject : null;
            if (m_virtualGirello != null) { m_virtualGirello.SetActive(true); }

            Reset();
        }

        void Update()
        {
            m_player = FindObjectOfType<IroomPlayerController>();

            if (m_currentTime > 0)
            {
                if (m_player == null || ( m_player != null && m_player.IsVrReady ))
                {
                    m_currentTime -= Time.deltaTime;

                    // If time is over, end the demo
                    if (m_currentTime <= 0)
                    {
                        // Once m_currentTime is no longer positive, Update stops counting, so
                        // EndDemo starts at most once per Reset.
                        this.StartCoroutine("EndDemo");
                    }
                    else if (m_currentIdx < m_timeMilestones.Length) //Time reached where player is notified
                    {
                        // At most one milestone is consumed per frame, and restarting MessagePrint
                        // replaces a notice still on screen. GameTime 90 gives 90, 60, 30, 5, 4,
                        // 3, 2, 1: the timer starts at 90, and the first notice comes when it
                        // drops below 60.
                        if (m_currentTime < m_timeMilestones[m_currentIdx])
                        {
                            this.StopCoroutine("MessagePrint");
                            this.StartCoroutine("MessagePrint");

                            m_currentIdx += 1;
                        }
                    }
                }
            }
        }

        public void Reset()
        {
            // Reset variables.
            m_currentTime = 0;
            m_currentIdx = 0;


            // Pickup references and start parameters of UI elements.
            Image notificationPanel = transform.GetChild(0).GetComponent<Image>();
            // Alpha is zeroed so the next MessagePrint takes the fade-in path.
            notificationPanel.color = new Color(notificationPanel.color.r, notificationPanel.color.g, notificationPanel.color.b, 0);

            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);

            // Call time milestones creator.
            CreateTimeMilestones();

            // The first milestone is the full game time, so the timer starts at GameTime and the
            // index moves to 1. With a GameTime of 0 or less, the timer never runs.
            m_currentTime = m_timeMilestones[m_currentIdx++];
        }

        private void CreateTimeMilestones()
        {
            // Create list of time milestones.
            List<int> times = new List<int>();

            // Add game duration as first time milestone.
            times.Add(PlayerData.Instance.GameTime);

            // Add number of minutes to milestones.
            int amountOfMinutes = PlayerData.Instance.GameTime / 60;
            // For whole minutes, the top minute mark equals the first entry and is skipped, so 120
            // gives 120, 60, not 120, 120, 60.
            int inc = (PlayerData.Instance.GameTime % 60 == 0) ? 1 : 0;
            for (int i = amountOfMinutes - inc; i >= 1; i--)
            {
                times.Add(i * 60);
            }

            // Add time remaining milestones depending on time up.
            if (PlayerData.Instance.GameTime > 30) { times.Add(30); }
            // Each short milestone is added only when GameTime exceeds it, which keeps the list
            // strictly descending; GameTime 4 gives 4, 3, 2, 1.
            if (PlayerData.Instance.GameTime >  5) { times.Add( 5); }
            if (PlayerData.Instance.GameTime >  4) { times.Add( 4); }
            if (PlayerData.Instance.GameTime >  3) { times.Add( 3); }
            if (PlayerData.Instance.GameTime >  2) { times.Add( 2); }
            if (PlayerData.Instance.GameTime >  1) { times.Add( 1); }

            m_timeMilestones = times.ToArray();
        }

        IEnumerator MessagePrint()
        {
            Transform          notifcationObjTransf = transform.GetChild(0);
            Image              notificationPanel    = notifcationObjTransf.GetComponent<Image>();
            Text               notificationText     = notifcationObjTransf.GetChild(0).GetComponent<Text>();
            Image              notificationImage    = notifcationObjTransf.GetChild(1).GetComponent<Image>();

            notifcationObjTransf.gameObject.SetActive(true);
            // StartCoroutine runs this method up to its first yield immediately, so it reads the
            // milestone Update is announcing before m_currentIdx is incremented.
            notificationText.text = GetHumanReadableTime(m_timeMilestones[m_currentIdx]);


            // A notice that is already mostly visible snaps to full opacity instead of fading in
            // again, which happens when a new milestone interrupts one on screen.
            if (notificationPanel.color.a < 0.5)
            {
                // Each fade steps once per frame, 61 frames in all, so its real length depends on
                // frame rate.
                for (int i = 0; i <= 60; i++)
                {
                    notificationPanel.color = new Color(notificationPanel.color.r, notificationPanel.color.g, notificationPanel.color.b, i / 60f);
                    notificationText.color  = new Color(notificationText.color.r,  notificationText.color.g,  notificationText.color.b,  i / 60f);
                    notificationImage.color = new Color(notificationImage.color.r, notificationImage.color.g, notificationImage.color.b, i / 60f);
                    yield return 1;
                }
            }
            else
            {
                notificationPanel.color = new Color(notificationPanel.color.r, notificationPanel.color.g, notificationPanel.color.b, 1);
                notificationText.color  = new Color(notificationText.color.r,  notificationText.color.g,  notificationText.color.b,  1);
                notificationImage.color = new Color(notificationImage.color.r, notificationImage.color.g, notificationImage.color.b, 1);
                yield return 1;
            }

            yield return new WaitForSeconds(2.7f);

            for (int i = 60; i >= 0; i--)
            {
                notificationPanel.color = new Color(notificationPanel.color.r, notificationPanel.color.g, notificationPanel.color.b, i / 60f);
                notificationText.color  = new Color(notificationText.color.r,  notificationText.color.g,  notificationText.color.b,  i / 60f);
                notificationImage.color = new Color(notificationImage.color.r, notificationImage.color.g, notificationImage.color.b, i / 60f);
                yield return 1;
            }

            notifcationObjTransf.gameObject.SetActive(false);
        }

        string GetHumanReadableTimeMinutes (int onlyMinutesTime)
        {
            if (onlyMinutesTime == 1) { return "1 Minute"; }
            else                      { return String.Format("{0} Minutes", onlyMinutesTime); }
        }

        string GetHumanReadableTimeSeconds (int onlySecondsTime)
        {
            if (onlySecondsTime == 1) { return "1 Second"; }
            else                      { return String.Format("{0} Seconds", onlySecondsTime); }
        }

        string GetHumanReadableTime(int timeInSeconds)
        {
            // For example, 90 gives "1 Minute, 30 Seconds remaining", 60 gives "1 Minute
            // remaining" and 5 gives "5 Seconds remaining".
            int sec = timeInSeconds % 60;
            int min = timeInSeconds / 60;

            if (sec != 0 && min != 0) { return GetHumanReadableTimeMinutes(min) + ", " + GetHumanReadableTimeSeconds(sec) + " remaining"; }
            else if (min != 0)        { return GetHumanReadableTimeMinutes(min) + " remaining";                           }
            else                      { return GetHumanReadableTimeSeconds(sec) + " remaining";                           }
        }

        IEnumerator EndDemo()
        {
            // The milestone notice is stopped and hidden so only the end panel shows during its
            // 120-frame fade-in.
            this.StopCoroutine("MessagePrint");

            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);

            Transform endDemoObjTransf = transform.GetChild(1);
            Image     endDemoPanel     = endDemoObjTransf.GetComponent<Image>();
            Text      endDemoText      = endDemoObjTransf.GetChild(0).GetComponent<Text>();
            Text      endDemoSubtext   = endDemoObjTransf.GetChild(1).GetComponent<Text>();

            endDemoSubtext.text = "Final score: " + FindObjectOfType<GameManager>().Score;

            for (int i = 0; i <= 120; i++)
            {
                endDemoPanel.color   = new Color(endDemoPanel.color.r,   endDemoPanel.color.g,   endDemoPanel.color.b,   i / 120f);
                endDemoText.color    = new Color(endDemoText.color.r,    endDemoText.color.g,    endDemoText.color.b,    i / 120f);
                endDemoSubtext.color = new Color(endDemoSubtext.color.r, endDemoSubtext.color.g, endDemoSubtext.color.b, i / 120f);
                yield return 1;
            }

            if (m_virtualGirello != null) { m_virtualGirello.SetActive(false); }
            FindObjectOfType<GameManager>().GameOver();
        }
    }
}
