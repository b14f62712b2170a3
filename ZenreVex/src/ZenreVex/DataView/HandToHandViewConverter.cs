/*
 * Turns a hand record into a HandView built from view properties. It uses the configured hero
 * name, or the record's own when none is set, and the date-played flag, which defaults to on.
 */
using System;
using System.Globalization;
using Common;
using HandModels;

namespace ZenreVex.DataView
{
    public class HandToHandViewConverter : MarkupConverter
    {
        private bool _displayDatePlayed = true;
        private string _heroname;

        public bool DisplayDatePlayed
        {
            get { return _displayDatePlayed; }
            set { _displayDatePlayed = value; }
        }

        public string Heroname
        {
            get { return _heroname; }
            set { _heroname = value; }
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value passes this cast and the next check returns null for it. A value of any
            // other type throws here.
            var hand = (HandRecord)value;

            if (hand == null)
                return null;


            return new HandView(HandViewProps.Create(hand).Player(Heroname ?? hand.HeroName).DisplayDatePlayed(DisplayDatePlayed).Build());
        }
    }
}
