/*
 * Builds a small window where a NumericTextBox limited to -10 through 100 sits beside a label and
 * two buttons. Each text change re-reads the box through GetValue and writes the number, or a
 * no-number message, into the label. The plus and minus buttons call Increment and Decrement,
 * which move the value by steps of 5, and Application.Run then keeps the window open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NumericControl.Example
{
    public static class Program
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the thread that creates its
        /// controls.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Form form = new Form();
            form.Text = "NumericTextBox";
            form.ClientSize = new Size(240, 80);
            NumericTextBox box = new NumericTextBox();
            box.Location = new Point(10, 10);
            box.Signed = true;
            box.MaxValue = 100;
            box.MinValue = -10;
            box.IncrementValue = 5;
            Label label = new Label();
            label.Location = new Point(10, 50);
            label.AutoSize = true;
            box.TextChanged += (sender, e) =>
            {
                int val;
                label.Text = box.GetValue(out val) ? "GetValue: " + val : "GetValue: no number";
            };
            box.SetValue(42);
            form.Controls.Add(box);
            form.Controls.Add(label);
            // Both buttons sit at y 8 on the box's row, at x 120 and x 170.
            AddButton(form, "+", 120, box.Increment);
            AddButton(form, "-", 170, box.Decrement);
            Application.Run(form);
        }

        /// <summary>
        /// Wraps a parameterless action in a Click handler, so the box's methods can be passed as
        /// method groups.
        /// </summary>
        private static void AddButton(Form form, string text, int x, Action click)
        {
            Button button = new Button();
            button.Text = text;
            button.Location = new Point(x, 8);
            button.Width = 40;
            button.Click += (sender, e) => click();
            form.Controls.Add(button);
        }
    }
}
