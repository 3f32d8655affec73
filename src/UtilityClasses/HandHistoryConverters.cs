using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>A card code ("Ah", "Td") to its face in the player's deck.</summary>
    public class CardConverter : IValueConverter
    {
        public static ImageSource CardImage(string code) =>
            string.IsNullOrEmpty(code) ? null : ImageSource.FromFile(SettingsImplementationChanges.CARDDECK + "_" + code);

        /// <summary>The cards of a list written "Ah,Kd,7s"; none when the text is something else (a hand's strength).</summary>
        public static List<string> Cards(object value)
        {
            string[] cards = (value as string ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToArray();
            return cards.Length > 0 && cards.All(c => Regex.IsMatch(c, "^[2-9TJQKA][cdhs]$")) ? cards.ToList() : new List<string>();
        }

        /// <summary>The card at the parameter's index of a card list, or null.</summary>
        public static string CardAt(object value, object parameter)
        {
            List<string> cards = Cards(value);
            int index = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return index < cards.Count ? cards[index] : null;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => CardImage(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A hand's stage number to its name.</summary>
    public class HandHistoryGameStatus : IValueConverter
    {
        static readonly string[] Stages = { "PRE-FLOP", "FLOP", "TURN", "RIVER", "SHOWDOWN" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            int.TryParse(value as string, out int stage) && stage >= 0 && stage < Stages.Length ? Stages[stage] : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The card at the parameter's place among a stage's board cards.</summary>
    public class HandHistoryFaceCards : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            CardConverter.CardImage(CardConverter.CardAt(value, parameter));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A seat's position at the hand (D, SB, BB) to its badge.</summary>
    public class HandHistoryPlayerPosition : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? null : ImageSource.FromFile("HHPosition" + value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A player's action (Call, Raise, Fold, Win ...) to its icon.</summary>
    public class HandHistoryPlayerAction : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value as string) ? null : ImageSource.FromFile("HHAction" + value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>False for the stage the parameter names (the pre-flop, "0"), which shows no board and no pot.</summary>
    public class HandHistoryHidePreflop : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value as string != parameter as string;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>A hand's start (UTC) as the device's date and time.</summary>
    public class HandHistoryStartDate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            ServerDate.ToDeviceTime(value)?.ToString("dd MMM yyyy hh:mm tt", CultureInfo.InvariantCulture) ?? value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>True when a stage's values are a hand's strength ("Two Pair") rather than its cards.</summary>
    public class HandHistoryHandStrength : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !string.IsNullOrEmpty(value as string) && CardConverter.Cards(value).Count == 0;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The winner's lines in gold, the others white.</summary>
    public class HandHistoryWinnerText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value as string == "Win" ? Color.FromHex("#FFD700") : Color.White;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// How far right the parameter's card (1 to 7) of a hand sits: the game's cards (2 in Texas,
    /// 4 in Omaha and Hi-Lo, 5, 6 or 7 in the card games; by game id 1 to 6) share two card widths.
    /// </summary>
    public class HandHistoryCardPOSX : IValueConverter
    {
        static readonly int[] GameCards = { 2, 2, 4, 4, 5, 6, 7 };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int game = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            int cards = game > 0 && game < GameCards.Length ? GameCards[game] : 2;
            int card = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            return (card - 1) * AnimationCLS.CardWidth * 2 / cards;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>The winner's card at the parameter's place, as a stage's board card is found.</summary>
    public class HandVisualizerWinCards : HandHistoryFaceCards
    {
    }

    /// <summary>Whether the winner holds a card at the parameter's place.</summary>
    public class HandVisualizerWinCardsVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => CardConverter.CardAt(value, parameter) != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
