/*
 * Two uGUI views built on AView: a timed tip word and a warning box with up to three buttons. Both
 * find their child texts and buttons by name under their own transform. The tip starts a coroutine
 * that closes it after the delay. The warning box wires each button once in OnInit to call the
 * stored callback and then close.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZeroHot;

namespace ILGame
{
    /// <summary>
    /// 提示字: shows a word and closes itself after its delay.
    /// </summary>
    public class TipsWord : AView
    {
        private float delayTime;

        public override void OnInit(object data)
        {
            // Only string data opens the tip. For any other data this does nothing, and the caller
            // must call setTips and Open itself.
            if (data is string)
            {
                setTips(data as string);
                Open();
            }
        }

        public void setTips(string word, float delayTime = 5f)
        {
            // Only stored here. The countdown reads it when Open starts the coroutine, so calling
            // setTips after Open does not change a running countdown.
            this.delayTime = delayTime;
            gameObject.transform.Find("txt_tips").gameObject.GetComponent<Text>().text = word;
        }

        public void Open()
        {
            gameObject.SetActive(true);
            // Each Open starts another countdown without stopping the previous one, so opening
            // twice closes the tip at the earlier deadline.
            StartCoroutine(CloseLater());
        }

        private IEnumerator CloseLater()
        {
            yield return new WaitForSeconds(delayTime);
            Close();
        }
    }

    /// <summary>
    /// 提示窗口: the mode's buttons answer the callback with the button clicked.
    /// </summary>
    public class WarningPopup : AView
    {
        private Action<WarningButton> callback;

        public override void OnInit(object data)
        {
            // All three buttons are wired the same way. setWarningText decides later which of them
            // are visible.
            AddButtonListener("btn_yes", WarningButton.Yes);
            AddButtonListener("btn_no", WarningButton.No);
            AddButtonListener("btn_cancel", WarningButton.Cancel);
        }

        public void setWarningText(WarningMode mode, string title, string wordMain, string wordSecond)
        {
            SetText("txt_title", title);
            SetText("txt_main", wordMain);
            SetText("txt_second", wordSecond);
            GetButton("btn_yes").gameObject.SetActive(true);
            GetButton("btn_no").gameObject.SetActive(mode != WarningMode.Ok);
            GetButton("btn_cancel").gameObject.SetActive(mode == WarningMode.YesNoCancel);
        }

        public void setActionCallback(Action<WarningButton> callback)
        {
            // Replaces any earlier callback. With a null callback the buttons still close the
            // popup.
            this.callback = callback;
        }

        private void SetText(string name, string text)
        {
            gameObject.transform.Find(name).gameObject.GetComponent<Text>().text = text;
        }

        private Button GetButton(string name)
        {
            return gameObject.transform.Find(name).gameObject.GetComponent<Button>();
        }

        private void AddButtonListener(string name, WarningButton button)
        {
            // The lambda captures this button's value, so each listener reports its own button.
            // The callback itself is read at click time, so the latest setActionCallback wins.
            GetButton(name).onClick.AddListener(() =>
            {
                if (callback != null)
                {
                    callback(button);
                }
                // Closes after the callback, so the callback runs while the popup is still open.
                Close();
            });
        }
    }
}
