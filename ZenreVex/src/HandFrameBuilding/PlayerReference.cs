/*
 * Describes a player referenced elsewhere in a hand by uuid, show id and nickname, plus an
 * optional account chip count. It matches incoming ids against its own and checks packet fields
 * strictly with ValidateAgainst. Release marks its values verified. It converts to a plain
 * PlayerId, or to a PlayerIdentity that shares the same validator objects.
 */
using Placeholders;
using App.Choices;
using Gurock.SmartInspect;
using Common;
using ZenreVex.Common;

namespace HandFrameBuilding
{
    public class PlayerReference
    {
        public PositiveAmountValidator Uuid;
        public NumericStringValidator ShowId;
        public NameValidator Nickname;

        /// <summary>
        /// The chips the player has in his account (the server's balance); null when not sent.
        /// </summary>
        public PositiveAmountValidator ChipCount;

        /// <summary>
        /// These are aliases, not copies: setting PlayerId replaces Uuid, and setting UserId
        /// replaces ShowId.
        /// </summary>
        public PositiveAmountValidator PlayerId { get => Uuid; set => Uuid = value; }
        public NumericStringValidator UserId { get => ShowId; set => ShowId = value; }

        public InspectorViewerContext WriteInspectorContext(InspectorViewerContext aggregator)
        {
            aggregator.AppendKeyValue("Uuid", (object) this.Uuid);
            aggregator.AppendKeyValue("ShowId", (object) this.ShowId);
            aggregator.AppendKeyValue("Nickname", (object) this.Nickname);
            return aggregator;
        }

        public PlayerId GetPlayerId() =>
            new PlayerId()
                {
                    Uuid = (this.Uuid?.Current() ?? 0), 
                    ShowId = (this.ShowId?.Current()), 
                    Nickname = (this.Nickname?.Current())
                };

        /// <summary>
        /// The new identity holds the same validator instances, so marking one verified marks it
        /// for both objects. SeatNumber stays null, so IsSamePlayer ignores seats for this
        /// identity.
        /// </summary>
        public PlayerIdentity ToIdentity() =>
            new PlayerIdentity()
                {
                    Uuid = this.Uuid,
                    ShowId = this.ShowId,
                    Nickname = this.Nickname
                };

        /// <summary>
        /// A zero or null id never matches. The uuid is tried first. The show id is compared as
        /// text, so showId 42 matches ShowId "42" but not "042".
        /// </summary>
        public bool MatchesNullableId(int? uuid, long? showId)
        {
            if (uuid.HasValue && uuid.Value != 0 && this.Uuid?.Current() == uuid)
            {
                return true;
            }

            return showId.HasValue && showId.GetValueOrDefault() != 0L && this.ShowId?.Current() == showId?.ToString();
        }

        /// <summary>
        /// Works like MatchesNullableId for non-nullable ids; uuid 0 together with showId 0 always
        /// gives false.
        /// </summary>
        public bool MatchesId(int uuid, long showId) =>
            (uuid != 0 && this.Uuid?.Current() == uuid || showId != 0L && this.ShowId?.Current() == showId.ToString());

        public bool IsSameAs(PlayerReference other)
        {
            return (this.Uuid == null || this.Uuid.Current() == other.Uuid?.Current())
                   && (this.ShowId == null || this.ShowId.Current() == other.ShowId?.Current())
                   && (this.Nickname == null || this.Nickname.Current() == other.Nickname?.Current());
        }

        /// <summary>
        /// Unlike PlayerIdentity.HasIdentity, a show id that is empty or only whitespace does not
        /// count as an id.
        /// </summary>
        public bool HasId() => this.Uuid != null && this.Uuid.Current() != 0 || (this.ShowId != null && !string.IsNullOrWhiteSpace(this.ShowId.Current()));

        public void Release()
        {
            this.Uuid?.MarkVerified();
            this.ShowId?.MarkVerified();
            this.Nickname?.MarkVerified();
        }

        /// <summary>
        /// Throws ComparisonException naming the first field that differs, checked in the order
        /// uuid, show id, nickname. A null validator yields null, so it passes only when the
        /// packet's value is null too.
        /// </summary>
        public void ValidateAgainst(CardRef packet, int index)
        {
            if (this.Uuid?.Current() != packet.A)
            {
                throw new ComparisonException("Uuid");
            }

            if (this.ShowId?.Current().ToString() != packet.n)
            {
                throw new ComparisonException("ShowId");
            }

            if (this.Nickname?.Current() != packet.C)
            {
                throw new ComparisonException("Nickname");
            }
        }

        public string Describe() =>
            "uuid=" + (this.Uuid?.Current().ToString()).AddSpaces(10) + " showId=" + (this.ShowId?.Current().ToString()).AddSpaces(15);

        /// <summary>
        /// Missing values print as "??", for example "uuid=7, showId=??, nick=Ann".
        /// </summary>
        public override string ToString() =>
            "uuid=" + (this.Uuid?.Current().ToString() ?? "??")
            + ", showId=" + (this.ShowId?.Current().ToString() ?? "??")
            + ", nick=" + (this.Nickname?.Current() ?? "??");
    }
}
