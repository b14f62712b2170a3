using ByteReading;
using Placeholders;
using ZenreVex.Poker;

namespace Screening
{
    /// <summary>
    /// A table's settings as read from one screen or dump: stakes, size, name, game and currency,
    /// each a validated reading (null when not read). Kept by the table context, it counts how
    /// many readings in a row confirmed it.
    /// </summary>
    public class ScreenedTableInfo
    {
        public BlindStructure Stakes;
        public TableSizeValidator TableSize;
        public ValidatedValue<string> Name;
        public FlagValidator IsHoldem;
        public FlagValidator IsOmaha;
        public ValidatedValue<Currencies> Currency;
        public Rooms Room;

        private int confirmations;


        public void A(BlindStructure stakes) => Stakes = stakes;
        public void A(TableSizeValidator tableSize) => TableSize = tableSize;
        public void A(ValidatedValue<string> name) => Name = name;
        public void A(FlagValidator isHoldem) => IsHoldem = isHoldem;
        public void a(FlagValidator isOmaha) => IsOmaha = isOmaha;
        public void A(ValidatedValue<Currencies> currency) => Currency = currency;


        /// <summary>
        /// The reading names a table: its name and its size were read.
        /// </summary>
        public bool IsMultiTable() => Name?.Current() != null && TableSize != null;

        /// <summary>
        /// Every value that was read passed validation.
        /// </summary>
        public bool IsSessionCorrect()
        {
            return (Stakes?.SmallBlind?.IsValid() ?? true)
                   && (Stakes?.BigBlind?.IsValid() ?? true)
                   && (Stakes?.Ante?.IsValid() ?? true)
                   && (Stakes?.HasStraddle?.IsValid() ?? true)
                   && (TableSize == null || TableSize.IsValid())
                   && (Name == null || Name.IsValid())
                   && (IsHoldem == null || IsHoldem.IsValid())
                   && (IsOmaha == null || IsOmaha.IsValid())
                   && (Currency == null || Currency.IsValid());
        }

        /// <summary>
        /// A reading of the same settings confirms this one once more; a reading of other settings
        /// replaces them and counts as their first confirmation.
        /// </summary>
        public void Update(ScreenedTableInfo other)
        {
            if (other == null)
            {
                return;
            }
            if (IsSameAs(other))
            {
                confirmations++;
                return;
            }
            Stakes = other.Stakes;
            TableSize = other.TableSize;
            Name = other.Name;
            IsHoldem = other.IsHoldem;
            IsOmaha = other.IsOmaha;
            Currency = other.Currency;
            Room = other.Room;
            confirmations = 1;
        }

        public int GetConfirmations() => confirmations;

        /// <summary>
        /// Another table was seen: nothing read so far confirms these settings any longer.
        /// </summary>
        public void MarkOutdated() => confirmations = 0;

        private bool IsSameAs(ScreenedTableInfo other)
        {
            return Room == other.Room
                   && Name?.Current() == other.Name?.Current()
                   && TableSize?.Current() == other.TableSize?.Current()
                   && IsHoldem?.Current() == other.IsHoldem?.Current()
                   && IsOmaha?.Current() == other.IsOmaha?.Current()
                   && Equals(Currency?.Current(), other.Currency?.Current())
                   && (Stakes == null ? other.Stakes == null : Stakes.Matches(other.Stakes));
        }

        public override string ToString() => $"{Room} {Name?.Current()} {TableSize?.Current()}max {Stakes}";
    }
}
