/*
 * Holds one seat's player identity as four optional validated values (uuid, show id, nickname,
 * seat number) and checks them against other identities and live hand data. In comparisons a null
 * field acts as a wildcard. ApplyLiveState marks a field verified when it equals the live seat's
 * common player info, and IsValid advances the fields one after another. The hero flag, which is
 * set from outside, combines with a read uuid in IsHero, and ToDto flattens the current values
 * into a PlayerId.
 */
using System;
using Placeholders;
using App.Choices;
using ActionFiltering;
using HandHistoryExport;
using Gurock.SmartInspect;

namespace HandFrameBuilding
{
    public class PlayerIdentity
    {
        public PositiveAmountValidator Uuid;
        public NumericStringValidator ShowId;
        public NameValidator Nickname;
        public DigitValidator SeatNumber;

        /// <summary>
        /// The check is asymmetric: only fields set on this side are compared, so an identity
        /// holding only the nickname "Ann" matches any other whose nickname is "Ann". A null other
        /// throws NullReferenceException as soon as any field here is set.
        /// </summary>
        public bool IsSamePlayer(PlayerIdentity other)
        {
            return (this.Uuid == null || this.Uuid.Current() == other.Uuid?.Current())
                   && (this.ShowId == null || this.ShowId.Current() == other.ShowId?.Current())
                   && (this.Nickname == null || this.Nickname.Current() == other.Nickname?.Current())
                   && (this.SeatNumber == null || this.SeatNumber.Current() == other.SeatNumber?.Current());
        }

        /// <summary>
        /// A nonzero uuid is enough. Otherwise any non-null show id counts, even empty text, so
        /// Uuid 0 with ShowId "123" gives true. A negative uuid passes here but fails A(true),
        /// which needs a uuid above 0.
        /// </summary>
        public Boolean HasIdentity()
        {
            if (this.Uuid != null && this.Uuid.Current() != 0)
            {
                return true;
            }
            else
            {
                return this.ShowId?.Current() != null;
            }
        }

        /// <summary>
        /// Set by the seats set once the hero is known: this is (true) or is not (false) the hero.
        /// </summary>
        public bool? IsHeroSeat;





        /// <summary>
        /// Rooms whose players are told apart by uuid need a read uuid; others any identity.
        /// </summary>
        public bool A(bool byUuid) => byUuid ? Uuid != null && Uuid.Current() > 0 : HasIdentity();

        /// <summary>
        /// The seats set marked this player as the hero; rooms told apart by uuid also need his uuid read.
        /// </summary>
        public bool IsHero(bool byUuid) => IsHeroSeat == true && (!byUuid || A(true));

        public PlayerId ToPlayerId() => ToDto();

        /// <summary>
        /// A missing uuid becomes 0, and a missing show id or nickname becomes null. IsHeroVerified
        /// is true only when IsHeroSeat is true, so both false and unset give false. SeatNumber is
        /// not carried over.
        /// </summary>
        public PlayerId ToDto() =>
            new PlayerId()
                {
                    Uuid = (this.Uuid?.Current() ?? 0), 
                    ShowId = (this.ShowId?.Current()), 
                    Nickname = (this.Nickname?.Current()),
                    IsHeroVerified = this.IsHeroSeat == true
                };

        /// <summary>
        /// Returns true only when all four validators exist and each Advance returns true.
        /// Evaluation stops at the first missing or failing one, in the order uuid, show id,
        /// nickname, seat, so the fields after it are not advanced.
        /// </summary>
        public bool IsValid()
        {
            if (this.Uuid?.Advance() ?? false)
            {
                if (this.ShowId?.Advance() ?? false)
                {
                    if (this.Nickname?.Advance() ?? false)
                    {
                        return this.SeatNumber?.Advance() ?? false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Verifies each identity field independently against the live seat's common player info. A
        /// field that matches is marked verified, and a field that differs is left as it was rather
        /// than raising an error.
        /// </summary>
        public void ApplyLiveState(HandPlayer playerStateLive)
        {
            if (playerStateLive == null)
            {
                throw new ArgumentNullException(nameof (playerStateLive));
            }

            if (playerStateLive.LiveSeat == null)
            {
                throw new ArgumentNullException("playerStateLive.InitialState");
            }

            // Info.PlayerInfoCommon is dereferenced without a null check; only Info itself is checked above.
            if (this.Uuid?.Current() == playerStateLive.LiveSeat.PlayerInfoCommon.Uuid)
            {
                this.Uuid.MarkVerified();
            }

            if (this.ShowId?.Current() == playerStateLive.LiveSeat.PlayerInfoCommon.ShowId)
            {
                this.ShowId?.MarkVerified();
            }

            // A null nickname ends the method here, and only the nickname check lies beyond this
            // point.
            if (this.Nickname?.Current() == null)
                return;
            if (this.Nickname?.Current() == playerStateLive.LiveSeat.PlayerInfoCommon.Nickname)
            {
                this.Nickname?.MarkVerified();
            }
        }

        /// <summary>
        /// Writes the validators themselves, boxed, under fixed keys. It returns the same
        /// aggregator so calls can be chained, as PlayerSeatState.WriteInspectorContext does.
        /// </summary>
        public InspectorViewerContext WriteInspectorContext(InspectorViewerContext aggregator)
        {
            aggregator.AppendKeyValue("SeatNmb", (object) this.SeatNumber);
            aggregator.AppendKeyValue("Uuid", (object) this.Uuid);
            aggregator.AppendKeyValue("ShowId", (object) this.ShowId);
            aggregator.AppendKeyValue("Nickname", (object) this.Nickname);
            return aggregator;
        }
    }
}
