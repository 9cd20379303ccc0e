/*
 * Extends a WinForms text box so it accepts only digits, an optional leading negative sign and a
 * few control keys, and keeps the value between a minimum and a maximum. OnKeyPress filters keys.
 * CheckLimit clamps the value and runs on Enter, on validation and after SetValue. AddValue, used
 * by Increment and Decrement, parses the text, adds a step and clamps the result itself. The
 * checking flag is shared state: while CheckLimit rewrites Text, it blocks key input and a second
 * check. Limits apply only when the maximum exceeds the minimum, so with both left at zero nothing
 * is clamped.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace NumericControl
{
    public class NumericTextBox : TextBox
    {
        private int incValue = 1;
        private int maxValue;
        private int minValue;
        private bool signed;
        /// <summary>
        /// Set while CheckLimit runs, so a Text change it makes can neither start another check nor
        /// let keys through.
        /// </summary>
        private bool checking = false;
        private IContainer components;
        public int MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                // A value below the current minimum is ignored. Both limits start at 0, so set
                // MaxValue before a positive MinValue: setting MinValue to 5 first is dropped
                // because maxValue 0 is less than 5.
                if (minValue <= value)
                {
                    maxValue = value;
                }
            }
        }
        public int MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                if (maxValue >= value)
                {
                    minValue = value;
                }
            }
        }
        public int IncrementValue
        {
            set
            {
                incValue = value;
            }
            get
            {
                return incValue;
            }
        }
        public bool Signed
        {
            get
            {
                return signed;
            }
            set
            {
                signed = value;
            }
        }
        public NumericTextBox()
        {
            InitializeComponent();
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (checking)
            {
                e.Handled = true;
                return;
            }
            NumberFormatInfo ni = CultureInfo.CurrentCulture.NumberFormat;
            String negative = ni.NegativeSign;
            String strKey = e.KeyChar.ToString();
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                //エラーチェックは要らない
                return;
            }
            else if (signed && strKey.Equals(negative))
            {
                //符号付きで半角の-が押された時。
                //カーソルが先頭以外にあるときは無視
                if (this.SelectionStart > 0)
                {
                    // The sign is accepted only at position 0. In an unsigned box the sign falls
                    // through to the final else and is rejected there.
                    e.Handled = true;
                    return;
                }
            }
            else if (e.KeyChar == 8 || e.KeyChar == 1 || e.KeyChar == 3 || e.KeyChar == 22 || e.KeyChar == 24 || e.KeyChar == 26)
            {
                //BackSpace, Ctrl+A, C, V, X, Z
                return;
            }
            else if (e.KeyChar == '\r')
            {
                //Enter
                //入力チェック
                //フォーマットが間違っていたら戻して終わり。
                CheckLimit();
                // Enter is not marked handled, so the value is clamped and the key still passes
                // on.
                return;
            }
            else
            {
                // Anything else, such as letters, spaces or decimal separators, is swallowed.
                e.Handled = true;
            }
        }
        protected override void OnValidating(CancelEventArgs e)
        {
            //入力チェック
            //フォーマットが間違っていたら戻して終わり。
            CheckLimit();
            //バリデート完了
            base.OnValidating(e);
        }
        private void CheckLimit()
        {
            if (checking)
            {
                //すでにチェック中の場合は
                //チェックしない
                return;
            }
            checking = true;
            int val;
            // For example, with min 0 and max 100, text 150 becomes 100. Text that fails to parse
            // is left unchanged.
            if (this.Text.Length > 0 && maxValue > minValue && Int32.TryParse(this.Text, out val))
            {
                //入力文字数が0出ないか
                //最大値が最小値を大きくないときはチェックしない
                if (val > maxValue)
                {
                    //最大値を超えていたら最大値を入れる
                    this.Text = maxValue.ToString();
                }
                else if (val < minValue)
                {
                    //最小値を下回っていたら最小値を入れる
                    this.Text = minValue.ToString();
                }
            }
            checking = false;
        }
        public bool GetValue(out int val)
        {
            val = 0;
            // Returns false with val 0 when Text is empty or not a whole number.
            return Int32.TryParse(this.Text, out val);
        }
        public void SetValue(int val)
        {
            this.Text = val.ToString();
            this.CheckLimit();
        }
        public void AddValue(int add)
        {
            if (add == 0)
            {
                return;
            }
            int val = 0;
            if (Int32.TryParse(this.Text, out val))
            {
                // With checked, an int overflow throws OverflowException instead of wrapping. For
                // example, text 98 with step 5 and max 100 gives 103, which is clamped to 100.
                val = checked(val + add);
                if (maxValue > minValue)
                {
                    if (val > maxValue)
                    {
                        val = maxValue;
                    }
                    else if (val < minValue)
                    {
                        val = minValue;
                    }
                }
            }
            else
            {
                // Empty or unparsable text restarts from minValue, whether or not the limits are
                // active.
                val = minValue;
            }
            this.Text = val.ToString();
        }
        public void Increment()
        {
            if (incValue != 0)
            {
                AddValue(incValue);
            }
        }
        public void Decrement()
        {
            if (incValue != 0)
            {
                // The negation is checked, so a step of int.MinValue throws OverflowException.
                AddValue(checked(incValue * -1));
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // NumericTextBox
            this.ResumeLayout(false);
        }
        #endregion
    }
}
