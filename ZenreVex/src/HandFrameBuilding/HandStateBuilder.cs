using System;
using System.Linq;
using App.Choices;
using ByteReading;
using ZenreVex.HandScreening;
using HandModels;
using Packets;
using Placeholders;

namespace HandFrameBuilding
{
	/// <summary>
	/// Rebuilds one TableStatePacket per Parse call from the shared reader. Any field that cannot
	/// be read stays null, so callers must null-check every value.
	/// </summary>
	public class HandStateBuilder
	{
		readonly PacketReader brs;
		const int LastGameStackMarkOffset = 600;
		TableStatePacket state;

		public HandStateBuilder(PacketReader brs)
		{
			this.brs = brs;
		}

		public TableStatePacket Parse()
		{
			// A fresh packet on each call keeps seats from an earlier parse out of this one.
			state = new TableStatePacket();
			bool finkValueFound = false;
			bool gameSettingsParsed = false;
			bool boolBuf;

			if (brs.TryReadFlag(out boolBuf))
			{
				Priority handState;

				// A set flag means an empty seat. The game-settings block is then skipped, and so
				// is the board read that depends on it.
				if (boolBuf)
					state.Players.Add(new SeatState());
				else
				{
					((ByteReader)brs).SetRange(-32, 568);

					// The settings block is accepted only when both the varint tail check and the
					// field-3 length-delimited tag match. gameSettingsParsed then enables the
					// board read and disables the single-seat fallback.
					if (brs.HasBytesBehind(4).SeekVarintTailChecked(1, 6, true) && brs.HasBytesBehind(3).IsFieldTag(3, ProtoFieldTypes.LengthDelimited))
					{
						((ByteReader)brs).SetRange(-30, 600);
						brs.CanStepBack();
						gameSettingsParsed = true;

						int tableId;
						if (brs.SetRange(2, 20) && brs.ReadInt32InRange(out tableId, 0, 5, 0, int.MaxValue))
							state.TableId = new IdValidator(tableId);

						if (brs.ResetRange().SkipLengthDelimited() && brs.HasPreviousByte())
						{
							// ReadBytes returns null when the field tag does not match, so Stakes
							// can exist with null blinds.
							state.Stakes = new BlindStructure { SmallBlind = brs.ReadBytes(5), BigBlind = brs.ReadBytes(6) };

							brs.Advance2(32);

							int tableSize;
							// Table size is accepted only in 0..10.
							if (brs.FindPattern(22, 23, 24, 0, 0) && brs.IsDelimited() && brs.ReadInt32Range(out tableSize, 0, 10))
								state.TableSize = new TableSizeValidator(tableSize);

							state.Stakes.Ante = brs.ReadBytes(23);

							if (brs.FindPattern(26, 27, 0, 0, 0) && brs.IsDelimited())
							{
								state.GameType = brs.ReadEnumValue();

								// finkValueFound later decides whether pocket cards are read as
								// two values or four.
								if (state.GameType != null && Validator.IsValid(state.GameType.Current()))
									finkValueFound = true;
							}

							int straddle;
							if (brs.FindPattern(35, 0, 0, 0, 0) && brs.IsDelimited() && brs.ReadSmallInt32(out straddle, 0, 127))
							{
								state.Stakes.HasStraddle = new FlagValidator(straddle > 0);

								// The straddle is derived as twice the big blind. For example, a
								// big blind of 20 gives 40, and a zero straddle field gives 0. It
								// is left unset when the big blind was not read.
								if (state.Stakes.BigBlind != null)
									state.Stakes.Straddle = new ValidatedValue<int>(straddle > 0 ? state.Stakes.BigBlind.Current() * 2 : 0);
							}
						}
					}
				}

				((ByteReader)brs).ResetRange();

				if (gameSettingsParsed && brs.FindPattern(4, 0, 0, 0, 0) && brs.ReadEnumField<Priority>(4, out handState))
				{
					state.HandState = new ValidatedValue<Priority>(handState);
					Actions.Apply(handState);

					// Card values are accepted in 0..53. A slot whose value fails to read stays 0.
					int[] cards = new int[5];
					int i = 0;

					while (brs.ReadStream(5))
					{
						int card;
						if (brs.Advance2(1).ReadByteSizedInt32(out card, 0, 53))
							cards[i] = card;

						i++;
					}

					// Zero means no card, so zero slots are dropped before the names are built.
					if (cards.Any(c => c > 0))
						state.BoardCards = new ValidatedValue<string>(Cards.GetCardsName(cards.Where(c => c > 0).ToArray()));
				}

				// This fallback runs only when no settings block was found. It reads a single seat
				// from the start of the buffer.
				if (!gameSettingsParsed)
				{
					brs.SeekClamped(0);
					brs.TryReadFlag(out boolBuf);

					StageCode stage;
					if (brs.MatchNullableSequence(new byte?[] { 16, null, 24 }) && brs.ReadEnumField<StageCode>(2, out stage))
					{
						brs.CanStepBack();

						SeatState seat = new SeatState();
						seat.GameState = new ValidatedValue<StageCode>(stage);

						Format role;
						if (brs.ReadEnumField<Format>(3, out role))
							seat.GameRole = new ValidatedValue<Format>(role);

						if (brs.ReadStream(4))
							brs.HasPreviousByte();

						long userId;
						if (brs.ReadStream(5))
						{
							int stacksize;
							if (brs.Advance2(1).ReadInt32Range(out stacksize, 0, int.MaxValue))
								seat.StackSize = new MoneyValidator(stacksize);
						}
						else
							seat.StackSize = new MoneyValidator(0);

						if (brs.ReadStream(6))
							brs.HasPreviousByte();

						if (brs.ReadStream(7))
						{
							int wagerAmount;
							if (brs.Advance2(1).ReadInt32Range(out wagerAmount, 0, int.MaxValue))
								seat.BetAmount = new AmountValidator(wagerAmount);
						}
						else
							seat.BetAmount = new AmountValidator(0);

						// Returns to the saved position and finds the seat start again, so the
						// user id is read relative to that start.
						brs.ResetRange().MatchNullableSequence(new byte?[] { 16, null, 24 });

						if (brs.TryReadGameNumber(out userId))
							seat.HandInfo.UserId = new NumericStringValidator(userId.ToString());

						brs.SeekClamped(0);
						state.Players.Add(seat);
					}
				}

				if (brs.TryReadFlag(out boolBuf))
				{
					if (boolBuf)
						state.Players.Add(new SeatState());
					else
					{
						brs.HasBytesBehind(16);

						if (brs.SeekTag(7, ProtoFieldTypes.LengthDelimited))
						{
							brs.Advance2(1);

							int priorPosition = 0;
							int i = 0;
							int length = int.MaxValue;

							// At most ten seats are read. Empty seats, flagged true, count toward
							// the ten.
							while (i < 10 && brs.TryReadFlag(out boolBuf))
							{
								SeatState seat = new SeatState();

								// An entry that is not a field-3 length-delimited record with a
								// field-2 varint is skipped by 196 bytes and does not count as a
								// seat.
								if (boolBuf)
								{
									i++;
									state.Players.Add(seat);

									brs.Advance2(PacketReader.PrefixMarker.Length);
								}
								else if (!brs.HasBytesBehind(2).IsFieldTag(3, ProtoFieldTypes.LengthDelimited) || !brs.HasBytesBehind(2).ReadStream(2))
									brs.Advance2(196);
								else
								{
									i++;
									if (brs.HasBytesBehind(3).HasAtLeast(1))
										seat.HandInfo.PlayerId = new PositiveAmountValidator(0);

									brs.Advance2(3);

									if (seat.HandInfo.PlayerId == null)
									{
										int playerId;
										// A previous byte of 1 with 255 before it marks the seat
										// as player id -1. Such seats step back 11 more bytes
										// before their length is read.
										if (((ByteReader)brs).Previous == 1 && brs.ByteTwoBack == 255)
											seat.HandInfo.PlayerId = new PositiveAmountValidator(-1);
										else if (brs.ReadInt32InRange(out playerId, 0, 5, 0, int.MaxValue))
											seat.HandInfo.PlayerId = new PositiveAmountValidator(playerId);
									}

									// A seat without a player id ends the whole seat loop, not
									// just this entry.
									if (seat.HandInfo.PlayerId == null)
										break;

									state.Players.Add(seat);

									// The nickname search moves the reader, so the position is
									// restored before the seat length is read.
									int priorPositionB = brs.Position;
									string nickname;
									if (brs.MatchSequence(new byte[] { 112, 110, 103 }) && brs.Advance2(3).ReadStringField(5, out nickname))
										seat.HandInfo.Nickname = new NameValidator(nickname);

									brs.SeekClamped(priorPositionB);

									if (seat.HandInfo.PlayerId?.Current() == -1)
										brs.HasBytesBehind(11);

									if (brs.HasBytesBehind(5).ReadShortInt32(out length, 0, 700))
									{
										// End of this seat's body, used for the game-number search
										// after the loop. For example, position 1000 with length
										// 120 gives 1120.
										priorPosition = brs.Position + length;
										((ByteReader)brs).SetRange(0, length + 1);
										brs.CanStepBack();
										brs.SeekTag(1, ProtoFieldTypes.LengthDelimited);
										priorPositionB = brs.Position;
										brs.Position = priorPositionB;

										if (brs.Previous())
										{
											long userId;
											if (brs.TryReadGameNumber(out userId))
												seat.HandInfo.UserId = new NumericStringValidator(userId.ToString());

											StageCode stage;
											if (brs.FindPattern(2, 3, 4, 0, 0) && brs.ReadEnumField<StageCode>(2, out stage))
												seat.GameState = new ValidatedValue<StageCode>(stage);

											Format role;
											if (brs.FindPattern(3, 4, 5, 0, 0) && brs.ReadEnumField<Format>(3, out role))
												seat.GameRole = new ValidatedValue<Format>(role);

											if (brs.ReadStream(4))
												brs.HasPreviousByte();

											int stacksize;
											if (brs.ReadStream(5) && brs.Advance2(1).ReadInt32Range(out stacksize, 0, int.MaxValue))
												seat.StackSize = new MoneyValidator(stacksize);
											else
												seat.StackSize = new MoneyValidator(0);

											if (brs.ReadStream(6))
												brs.HasPreviousByte();

											int wagerAmount;
											if (brs.ReadStream(7) && brs.Advance2(1).ReadInt32Range(out wagerAmount, 0, int.MaxValue))
												seat.BetAmount = new AmountValidator(wagerAmount);
											else
												seat.BetAmount = new AmountValidator(0);

											int infoThirdFirst, infoThirdSecond, finkFlag;
											if (brs.IsFieldTag(8, ProtoFieldTypes.Varint) && brs.Advance2(1).ReadSmallInt32(out infoThirdFirst, 0, 53) && brs.Advance2(1).ReadSmallInt32(out infoThirdSecond, 0, 53))
											{
												string finkVal = null;

												// Without a valid game type two card values are
												// named; with one, four values are named.
												if (!finkValueFound)
													Cards.TryGetCardsName(out finkVal, new int[] { infoThirdFirst, infoThirdSecond });
												else
												{
													int infoFourthFirst, infoFourthSecond;
													if (brs.Advance2(1).ReadSmallInt32(out infoFourthFirst, 0, 53) && brs.Advance2(1).ReadSmallInt32(out infoFourthSecond, 0, 53))
														Cards.TryGetCardsName(out finkVal, new int[] { infoThirdFirst, infoThirdSecond, infoFourthFirst, infoFourthSecond });
												}

												if (!String.IsNullOrWhiteSpace(finkVal))
													seat.PocketCards = new CardsValidator(finkVal);
											}

											// Any nonzero value in 0..7 marks the dealer. A
											// missing field means not dealer.
											if (brs.ReadStream(9) && brs.Advance2(1).ReadSmallInt32(out finkFlag, 0, 7))
												seat.IsDealer = new FlagValidator(finkFlag > 0);
											else
												seat.IsDealer = new FlagValidator(false);
										}

										brs.ResetRange();
									}

									if (!brs.HasAhead(length))
										break;

									// Always steps at least 150 bytes, even past shorter seats.
									brs.Advance2(Math.Max(150, length));

									// A field-8 length-delimited tag or a field-9 varint tag at
									// the new position ends the seat list.
									if (brs.HasAtLeast(8) || brs.ReadStream(9))
										break;

									((ByteReader)brs).ResetRange();
								}
							}

							((ByteReader)brs).ResetRange();

							// priorPosition stays 0 when no seat length was read. The game number
							// is then left null.
							if (priorPosition != 0)
							{
								brs.SeekClamped(priorPosition);

								if (brs.HasAtLeast(8))
									brs.SkipLengthDelimited();

								int gameNumber;
								// The game number is a varint of up to three bytes, accepted in
								// 0..1000.
								if (brs.FindPattern(11, 12, 13, 0, 0) && brs.Advance2(1).ReadWideInt32(out gameNumber, 0, 1000))
									state.GameNumber = new GameNumberValidator(gameNumber);
							}

							brs.SeekClamped(0);

							if (brs.SeekFieldInRange(0, int.MaxValue, int.MaxValue) && brs.SkipLengthDelimited())
							{
								while (brs.ReadStream(2) || brs.ReadStream(3))
									brs.Advance2(2);

								int heroUuid;
								if (brs.ReadStream(4) && brs.Advance2(1).ReadInt32Range(out heroUuid, 0, int.MaxValue))
									state.HeroUuid = new ValidatedValue<int>(heroUuid);
							}
						}
					}
				}
			}

			return state;
		}
	}
}
