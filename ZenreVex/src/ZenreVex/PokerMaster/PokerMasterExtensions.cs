/*
 * Turns one room state snapshot into the starting data of a hand. ExtractHandInfo reads the table
 * settings, blinds, game type and hero. ExtractInitialPlayerFrame wraps ExtractInitialPlayerInfo,
 * which gives the seat, start stack and posted blinds, together with the action that
 * ExtractLiveActionType maps from the player's stage. SCStateToHandFrameConverter calls these once
 * per hand, when it builds its initial frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActionFiltering;
using App.Choices;
using Common;
using dalbeRel;
using ZenreVex.Poker;
using CalsaLiaTrafficBridge;
using HandHistoryExport;
using HandModels;

// ReSharper disable once CheckNamespace
namespace ZenreVex.PokerMaster
{
    public static class PokerMasterExtensions
    {
        /// <summary>
        /// Извлечение информации о раздаче.
        /// </summary>
        public static HandInfo ExtractHandInfo(this RoomStateChange scState, long? heroUuid)
        {
            var roomState = scState.Room;
            // The first straddle is set to twice the small blind when the room has straddle
            // enabled, and to 0 otherwise. For example, a small blind of 5 gives 10. Game type and
            // subtype are both parsed from the same game type name.
            var state = new HandInfo
            {
                VariantInfo = new TableSettings
                {
                    Room = Rooms.PokerMaster,
                    TableSize = roomState.Settings.TableSize,
                    TableId = roomState.Settings.Id.ToString(),
                    Blinds = new BlindSettings
                    {
                        Ante = roomState.Settings.Ante,
                        SmallBlind = roomState.Settings.SmallBlind,
                        BigBlind = roomState.Settings.BigBlind,
                        Straddles = new Straddles
                        {
                            FirstStraddle = roomState.IsStraddleEnabled() ? roomState.Settings.SmallBlind * 2 : 0,
                        }
                    },
                    Currency = Currencies.Yuan,
                    GameType = new GameTypeInfo(Validator.ParseGameType(roomState.Settings.GameTypeName))
                    {
                        SubType = Validator.ParseGameSubType(roomState.Settings.GameTypeName),
                    },
                },
            };
            state.SetGameNumber(roomState.GetGameNumber());
            // The date is the local clock at the moment of extraction, not a time taken from the
            // room state.
            state.SetDate(DateTime.Now);

            // Hero fields are set only when a uuid is given and the room holds a player with that
            // uuid. Otherwise the hand has no hero.
            if (heroUuid.HasValue)
            {
                var heroPlayer = roomState.FindPlayer(heroUuid.Value);
                if (heroPlayer != null)
                {
                    state.SetHasHero(true);
                    state.SetHeroUuid(heroUuid.Value);
                    state.SetHeroNick(heroPlayer.GetNick());
                }
            }

            return state;
        }

        /// <summary>
        /// Извлечение информации о старте раздачи.
        /// </summary>
        public static PlayerFrame ExtractInitialPlayerFrame(this ScPlayerState scState, RoomStateChange SCGameRoomStateChange, long heroUuid)
        {
            // ActionType and LiveActionType both start from the same stage-based value, so a frame
            // begins with the two in agreement.
            return new PlayerFrame
            {
                Info = scState.ExtractInitialPlayerInfo(SCGameRoomStateChange, heroUuid),
                InvestedAmount = scState.Invested,
                ActionType = scState.ExtractLiveActionType(),
                LiveActionType = scState.ExtractLiveActionType(),
                Stack = scState.Stack,
            };
        }

        /// <summary>
        /// Извлечение действия игрока во фрейме.
        /// </summary>
        public static PlayerFrameActionType ExtractLiveActionType(this ScPlayerState scPlayerState)
        {
            // Stages 4, 5, 7, 8 and 9 map to a concrete action; stages 2, 3, 11 and 12 give an
            // unknown but non-default action; every other stage gives the default value.
            switch (scPlayerState.Stage)
            {
                case StageCode.Stage4:
                case StageCode.Stage5:
                case StageCode.Stage7:
                case StageCode.Stage8:
                case StageCode.Stage9:
                    // The action is built with certainty false, so FillActionTypes may still
                    // change it. A null result from the converter gives an unknown action.
                    return new PlayerFrameActionType(ActionConverter.ToActionType(scPlayerState.Stage)?.ToActionTypes(), false);
                case StageCode.Stage2:
                case StageCode.Stage3:
                case StageCode.Stage11:
                case StageCode.Stage12:
                    return new PlayerFrameActionType(null, false);
                default:
                    return default(PlayerFrameActionType);
            }
        }

        /// <summary>
        /// Извлечение информации об игроке в начале раздачи во фрейме.
        /// </summary>
        public static PlayerInfo ExtractInitialPlayerInfo(this ScPlayerState scState, RoomStateChange SCGameRoomStateChange, long heroUuid)
        {
            // The seat number comes from GetSeatNumber with the hero uuid.
            // SCStateToHandFrameConverter later renumbers players whose uuid is non-zero.
            var playerInfo = new PlayerInfo
            {
                Stack = scState.Stack,
                HasCards = scState.HasCards(),
                IsDealer = scState.IsDealer(),
                PlayerInfoCommon =  new PlayerId
                {
                    NickValue = scState.User.Nick,
                    Uuid = scState.User.Uuid,
                    SeatNmb = scState.GetSeatNumber(heroUuid)
                },
            };

            var settings = SCGameRoomStateChange.Room.Settings;

            // A posted blind is capped at what the stack holds after the ante. For example, stack
            // 150, ante 10 and big blind 200 give min(140, 200) = 140.
            playerInfo.SmallBlindAmount = scState.Role == Format.Layout2
                ? Math.Min(scState.Stack - settings.Ante, settings.SmallBlind)
                : 0L;

            playerInfo.BigBlindAmount = scState.Role == Format.Layout3
                ? Math.Min(scState.Stack - settings.Ante, settings.BigBlind)
                : 0L;

            // The straddle amount is Settings.Straddle × 2 × small blind. For example, Straddle 1
            // with small blind 5 gives 10.
            playerInfo.StraddleAmount = scState.Role == Format.Layout5
                ? Math.Min(scState.Stack - settings.Ante, settings.Straddle * 2 * settings.SmallBlind)
                : 0L;

            // When the command's integer value is above 2, the ante and the chips already invested
            // are added to the live stack. Info.Stack then stands for the stack before posting,
            // which the converter relies on when it derives put-in amounts as Info.Stack minus the
            // frame stack. For example, stack 90, ante 2 and invested 8 give 100.
            if ((int)SCGameRoomStateChange.Room.Command > 2)
            {
                playerInfo.Stack += settings.Ante + scState.Invested;
            }

            return playerInfo;
        }
    }
}
