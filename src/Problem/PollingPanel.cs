/*
 * Shows a multiple-choice problem's bullets as a column of radio buttons and writes the user's
 * choice back to the problem. Setting Problem rebuilds the buttons: existing ones are relabeled
 * and shown, missing ones are created, and extra ones are hidden rather than removed. Each
 * button's CheckedChanged handler is kept in eventList at the same index. This lets the handler be
 * detached while Checked is copied from the model, so only user clicks reach ModifyAnswer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Newtonsoft.Json;

namespace Rain.Problem
{
    public class PollingPanel : Panel
    {
        private List<RadioButton> radioList;
        private List<EventHandler> eventList;

        private MultipleChoiceSA _problem;
        private const int RADIO_LEFT = 3;
        private const int RADIO_GAP = 40;
        private const int RADIO_TOP = 3;
        private const int RADIO_WIDTH = 34;
        private const int RADIO_HEIGHT = 21;

        public PollingPanel()
        {
            radioList = new List<RadioButton>();
            eventList = new List<EventHandler>();
            this.Height = 400;
            this.Width = 200;
        }

        public MultipleChoiceSA Problem
        {
            get
            {
                return _problem;
            }
            set
            {
                _problem = value;
                UpdateRadioButtons();
            }
        }

        public void UpdateRadioButtons()
        {
            int i = 0;
            // _problem must not be null; assigning null to Problem throws here.
            foreach(var option in _problem.Bullets)
            {
                RadioButton rb;
                if(i < radioList.Count)
                {
                    rb = radioList[i];
                    if(!rb.Visible)
                        rb.Show();
                }
                else
                {
                    rb = new RadioButton();
                    rb.AutoSize = true;
                    rb.Font = new System.Drawing.Font("微软雅黑", 9F);
                    // Buttons stack downward 40 pixels apart, so the button at i = 2 sits at y = 3
                    // + 80 = 83.
                    rb.Location = new System.Drawing.Point(RADIO_LEFT, RADIO_TOP + i * RADIO_GAP);
                    rb.Size = new System.Drawing.Size(RADIO_WIDTH, RADIO_HEIGHT);
                    // TabIndex and the name are 1-based, so the first button is radioButton1.
                    rb.TabIndex = i + 1;
                    rb.Name = "radioButton" + rb.TabIndex;
                    rb.TabStop = true;
                    this.Controls.Add(rb);
                    radioList.Add(rb);
                    eventList.Add(new EventHandler(radioButton_CheckedChanged));
                    rb.CheckedChanged += eventList[i];
                }
                rb.Text = option.Label;
                if(rb.Checked != option.Checked)
                {
                    // Detaching first keeps this model-driven change from calling ModifyAnswer
                    // with the problem's own state.
                    rb.CheckedChanged -= eventList[i];
                    rb.Checked = option.Checked;
                    rb.CheckedChanged += eventList[i];
                }
                ++i;
            }
            // If the previous problem had 5 options and the new one has 3, buttons at indexes 3
            // and 4 are hidden but kept for reuse.
            while(i < radioList.Count)
            {
                radioList[i++].Hide();
            }
        }

        void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton selected = sender as RadioButton;
            // CheckedChanged fires both on the button being unchecked and on the one being
            // checked, so only the newly checked one reports its label.
            if(selected != null && selected.Checked)
            {
                this.Problem.ModifyAnswer(selected.Text);
            }

        }

    }
}
