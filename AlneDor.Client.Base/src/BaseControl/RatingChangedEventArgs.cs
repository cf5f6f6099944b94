/*
 * Carries the integer value of a rating change to handlers; only the constructor sets Value.
 */
using System;
using System.Windows.Controls;

namespace AlneDor.Client.Base.BaseControl
{
    public class RatingChangedEventArgs : EventArgs
    {

        public int Value { get; private set; }

        public RatingChangedEventArgs(int value)
        {

            this.Value = value;

        }

    }
}
