/*
 * These xUnit tests drive a NumericTextBox through a private subclass that calls its key-press and
 * validation overrides directly, so no form or message loop is needed. Most tests start from
 * Limited, a box allowed values from -10 to 100. The checks cover which typed characters are
 * refused, clamping on Enter, on validation and in SetValue, and how limits that would cross are
 * refused. They also cover stepping past the limits and the exceptions raised when a step
 * overflows an int.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

namespace NumericControl.Tests
{
    public class NumericTextBoxTests
    {
        // Reaches the control's protected overrides.
        private class Box : NumericTextBox
        {
            /// <summary>
            /// Returns the event's Handled flag, so true means the control swallowed the key.
            /// </summary>
            public bool Press(char key)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(key);
                this.OnKeyPress(e);
                return e.Handled;
            }
            public void RunValidating()
            {
                this.OnValidating(new CancelEventArgs());
            }
        }

        private static Box Limited()
        {
            Box box = new Box();
            box.MaxValue = 100;
            box.MinValue = -10;
            return box;
        }

        [Fact]
        public void TypingFilter()
        {
            Box box = new Box();
            // Takes the culture's minus sign, so the test holds outside en-US.
            char minus = CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0];
            Assert.False(box.Press('0'));
            Assert.False(box.Press('9'));
            Assert.False(box.Press('\b'));
            // These are Ctrl+A, Ctrl+C, Ctrl+V, Ctrl+X and Ctrl+Z, which must pass through
            // unhandled.
            foreach (char shortcut in "\u0001\u0003\u0016\u0018\u001A")
            {
                Assert.False(box.Press(shortcut));
            }
            Assert.True(box.Press('a'));
            // A fullwidth digit five is refused.
            Assert.True(box.Press('\uFF15'));
            Assert.True(box.Press(minus));
            box.Signed = true;
            Assert.False(box.Press(minus));
            // With the caret after "5", a minus is still refused while Signed is true.
            box.Text = "5";
            box.SelectionStart = 1;
            Assert.True(box.Press(minus));
        }

        [Fact]
        public void KeysAreSwallowedWhileClamping()
        {
            Box box = Limited();
            box.Text = "999";
            bool? handled = null;
            // The key pressed from inside TextChanged, while Enter is clamping, is expected to be
            // swallowed.
            box.TextChanged += (s, e) => handled = box.Press('1');
            box.Press('\r');
            Assert.Equal("100", box.Text);
            Assert.True(handled);
        }

        [Fact]
        public void ClampsOnEnterAndValidation()
        {
            Box box = Limited();
            box.Text = "999";
            box.Press('\r');
            Assert.Equal("100", box.Text);
            box.Text = "-50";
            box.RunValidating();
            Assert.Equal("-10", box.Text);
            box.Text = "50";
            box.RunValidating();
            Assert.Equal("50", box.Text);
        }

        [Theory]
        [InlineData("", 100)]
        [InlineData("abc", 100)]
        [InlineData("999", 0)]
        public void LeavesTextWhenItCannotClamp(string text, int max)
        {
            // MaxValue is set before Text, so the empty, non-numeric and, under a maximum of 0,
            // "999" cases are each expected to keep their text unchanged.
            Box box = new Box();
            box.MaxValue = max;
            box.Text = text;
            box.RunValidating();
            Assert.Equal(text, box.Text);
        }

        [Fact]
        public void IgnoresCrossedLimits()
        {
            // Both limits start at 0, so a minimum of 10 or a maximum of -10 would cross the other
            // limit and is ignored.
            Box box = new Box();
            box.MinValue = 10;
            Assert.Equal(0, box.MinValue);
            box.MaxValue = -10;
            Assert.Equal(0, box.MaxValue);
        }

        [Fact]
        public void SetValueClampsAndGetValueReads()
        {
            Box box = Limited();
            int val;
            box.SetValue(500);
            Assert.True(box.GetValue(out val));
            Assert.Equal(100, val);
            box.Text = "x";
            Assert.False(box.GetValue(out val));
        }

        [Fact]
        public void SteppingClamps()
        {
            Box box = Limited();
            // 90 + 30 = 120 clamps to 100, 0 - 30 = -30 clamps to -10, and -10 + 15 = 5.
            box.IncrementValue = 30;
            box.SetValue(90);
            box.Increment();
            Assert.Equal("100", box.Text);
            box.SetValue(0);
            box.Decrement();
            Assert.Equal("-10", box.Text);
            box.AddValue(15);
            Assert.Equal("5", box.Text);
        }

        [Fact]
        public void SteppingFromBadTextGivesMinValue()
        {
            // Text that cannot be read yields MinValue, -10, after a step.
            Box box = Limited();
            box.Text = "abc";
            box.Increment();
            Assert.Equal("-10", box.Text);
        }

        [Fact]
        public void SteppingOverflowThrows()
        {
            Box box = new Box();
            box.Text = int.MaxValue.ToString();
            Assert.Throws<OverflowException>(() => box.Increment());
            // Decrement subtracts int.MinValue from int.MaxValue, which cannot fit in an int.
            box.IncrementValue = int.MinValue;
            Assert.Throws<OverflowException>(() => box.Decrement());
        }
    }
}
