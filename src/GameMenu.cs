/*
 * Controls a menu whose first five children pair up as interactive elements and panels. Children
 * 0, 1 and 3 each carry a collider and a GazeAnimation. Children 2 and 4 are panels, opened by
 * OnOptionsButtonClicked and by the restart coroutine. Show re-arms the three elements and closes
 * both panels, while Hide collapses children 1 and 3 unless their panel is open. Input handlers
 * copy text box and toggle values into PlayerData.Instance, and the restart handler freezes all
 * interaction before a countdown reloads the active scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Valrito.ToachMove
{
    public class GameMenu : MonoBehaviour
    {
        /// <summary>
        /// Stays false until the male toggle's first notification has been swallowed; both sex
        /// handlers write nothing until then.
        /// </summary>
        private bool       m_maleNotifications;

        public void Show()
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).gameObject.GetComponent<Collider>().enabled = true;
            transform.GetChild(0).gameObject.GetComponent<GazeAnimation>().Reset();
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.GetComponent<Collider>().enabled = true;
            transform.GetChild(1).gameObject.GetComponent<GazeAnimation>().Reset();
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(3).gameObject.SetActive(true);
            transform.GetChild(3).gameObject.GetComponent<Collider>().enabled = true;
            transform.GetChild(3).gameObject.GetComponent<GazeAnimation>().Reset();
            transform.GetChild(4).gameObject.SetActive(false);
        }

        public void Hide()
        {
            // Child 1 plays its Activated trigger and loses its collider only while panel 2 is
            // closed; when the panel is open, OnOptionsButtonClicked has already disabled that
            // collider.
            if (!transform.GetChild(2).gameObject.activeInHierarchy)
            {
                transform.GetChild(1).GetComponentInChildren<Animator>().SetTrigger("Activated");
                transform.GetChild(1).gameObject.GetComponent<Collider>().enabled = false;
            }

            transform.GetChild(2).gameObject.SetActive(false);

            // Same rule for child 3 and its countdown panel, child 4.
            if (!transform.GetChild(4).gameObject.activeInHierarchy)
            {
                transform.GetChild(3).GetComponentInChildren<Animator>().SetTrigger("Activated");
                transform.GetChild(3).gameObject.GetComponent<Collider>().enabled = false;
            }

            transform.GetChild(4).gameObject.SetActive(false);
        }

        public void OnEvocateButtonClicked()
        {
            // Only child 0's collider is disabled, so it cannot be clicked twice while the other
            // elements stay live.
            FindObjectOfType<GameManager>().StartGame();
            transform.GetChild(0).gameObject.GetComponent<Collider>().enabled = false;
        }

        public void OnOptionsButtonClicked()
        {
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.GetComponent<Collider>().enabled = false;
        }

        public void OnRestartButtonClicked()
        {
            // Disable restart button and gaze interactions to prevent reinitialization loop.
            transform.GetChild(3).gameObject.GetComponent<Collider>().enabled          = false;
            // The manager and every PushableButton under this menu stay off until the scene reload
            // recreates them.
            FindObjectOfType<GazeInteractionManager>().enabled                         = false;
            PushableButton[] buttons = GetComponentsInChildren<PushableButton>();
            foreach (PushableButton button in buttons) { button.enabled = false; }

            StartCoroutine(RestartGame());
        }

        public void OnClearScoresButtonClicked()
        {
            FindObjectOfType<ScoresManager>().Reset();
        }

        public void OnUserNameChanged(GazeInteractibleInputElement sender)
        {
            PlayerData.Instance.PlayerName = (sender as GazeTextBox).Text;
        }

        public void OnGameTimeChanged(GazeInteractibleInputElement sender)
        {
            // A failed parse leaves parsedInt at 0, so non-numeric text such as "abc" sets
            // GameTime to 0.
            int parsedInt = 0;
            Int32.TryParse((sender as GazeTextBox).Text, out parsedInt);
            PlayerData.Instance.GameTime = parsedInt;
        }

        public void OnMalePlayerSexChanged(GazeInteractibleInputElement sender)
        {
            if (!m_maleNotifications)
            {
                // Skip first notification of a new value sent.
                m_maleNotifications = true;
            }
            else
            {
                    // PlayerSex stores the inverse of the male toggle, so an active male toggle
                    // writes false.
                    PlayerData.Instance.PlayerSex = !sender.IsActive;
            }
        }

        public void OnFemalePlayerSexChanged(GazeInteractibleInputElement sender)
        {
            // Ignored until the male handler has swallowed its first notification; after that,
            // PlayerSex follows this toggle directly.
            if (!m_maleNotifications) { }
            else                      { PlayerData.Instance.PlayerSex = sender.IsActive; }
        }

        IEnumerator RestartGame()
        {
            // Fetched before panel 4 is activated; GetComponent also finds components on inactive
            // objects.
            TextMesh timeRemainingString = transform.GetChild(4).GetChild(0).GetChild(0).GetComponent<TextMesh>();

            yield return new WaitForSeconds(0.5f);
            transform.GetChild(4).gameObject.SetActive(true);
            // Counts 20 down to 1, one second per step, padded to two digits (9 shows as 09s), so
            // the reload comes about 20.5 s after the click.
            for (int i = 0; i < 20; i++) { timeRemainingString.text = String.Format("Re-initializing game in {0:00}s...", 20 - i); yield return new WaitForSeconds(1.0f); }
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
