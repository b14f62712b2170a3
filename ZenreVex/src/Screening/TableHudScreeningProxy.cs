/*
 * Takes screened hands for one table window, marks them as screened and passes them on: live hands
 * go to the HUD manager, while completed hands are written by a hand writer on a background task.
 * When the room check passes and the table name is set, the game number is combined with the
 * numeric table name. One lock covers both HUD updates and choosing the writer. Table closing and
 * resolution changes are passed to the HUD manager by the window handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using App.Choices;
using ActionFiltering;
using HandFrameBuilding;
using Gurock.SmartInspect;
using HandHistoryExport;
using HandModels;
using Placeholders;
using HandRecord = HandModels.HandRecord;
using Microsoft.Practices.Prism.Events;
using Common;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace Screening;

public class TableHudScreeningProxy : TableProxyBase
{
	private readonly IntPtr tableHandle;

	private HudManager hudManager = Workflow.Get<HudManager>();

	private HandWriter handWriter;

	private Rooms currentRoom;

	private readonly FilenamePrefixBase filenamePrefix = new HandHistoryFormatter(RoomAttributeExtensions.GetAbbreviation(Rooms.PokerMaster) + "_");

	private readonly List<long> gameNumbers = new List<long>();

	private readonly object syncRoot = new object();

	private readonly IRegHelper regHelper = Workflow.Get<IRegHelper>();

	public TableHudScreeningProxy(IntPtr handle)
	{
		tableHandle = handle;
	}

	public override void HandleLiveHand(LiveHandReceivedArgs args)
	{
		if (args.Hand.IsCompleted)
		{
			// Completed hands must come through HandleCompletedHand instead.
			throw new InvalidOperationException("For completed hands use CompletedHandScreened event");
		}
		HandRecord hand = args.Hand.hlc();
		if (hand != null)
		{
			hand.SourceInfo.IsScreenedHand = true;
			if (RoomAttributeExtensions.HasPokerMasterAlternative(hand.a()) && !string.IsNullOrWhiteSpace(hand.TableName))
			{
				// Example: table name "12" with game number 345 gives 12 * 10000 + 345 = 120345.
				// long.Parse throws if the table name is not numeric.
				hand.GameNumber = long.Parse(hand.TableName) * 10000L + hand.GameNumber;
			}
			hand.Process(regHelper);
			lock (syncRoot)
			{
				hudManager.OnLiveHandReceived(hand, args.IsPlayerUpdated);
			}
		}
		else
		{
			((Session)args.TableCtx.Logger)?.LogError("Failed to convert HandStateLive to Hand (TableHandScreeningFlowHudProxy");
		}
	}

	public override void HandleCompletedHand(CompletedHandArgs args)
	{
		HandRecord hand = args.Hand.hlc();
		if (hand == null)
		{
			return;
		}
		// This runs before the table prefix is added, so it tests the raw game number.
		if (hand.GameNumber == 0L)
		{
			throw new InvalidOperationException("Screened hand gamenumber can't be zero");
		}
		if (RoomAttributeExtensions.HasPokerMasterAlternative(hand.a()) && !string.IsNullOrWhiteSpace(hand.TableName))
		{
			hand.GameNumber = long.Parse(hand.TableName) * 10000L + hand.GameNumber;
		}
		hand.SourceInfo.IsScreenedHand = true;
		hand.Process(regHelper);
		lock (syncRoot)
		{
			HandWriter writer = GetHandWriter(args.Hand.Info.VariantInfo.Room, (Session)args.Context.Logger);
			if (writer != null)
			{
				// Only choosing the writer is locked; the write itself runs later on a pool
				// thread.
				Task.Run(delegate
				{
					writer.A(hand);
				});
			}
		}
	}

	public override void OnTableResolutionChanged(Size size)
	{
		// The resolution control HUD is shown only when no HUD has yet been shown for this handle.
		if (!hudManager.HudHasBeenShown(tableHandle))
		{
			hudManager.ShowTableResolutionControlHud(tableHandle, Rooms.PokerMaster);
		}
	}

	public override void HandleTableClosed(TableContext context)
	{
		hudManager.OnTableClosed(tableHandle);
	}

	public void CloseTable()
	{
		hudManager.OnTableClosed(tableHandle);
	}

	public void Reset()
	{
	}

	private HandWriter GetHandWriter(Rooms room, Session logger)
	{
		// A writer is built on first use and again whenever the room changes. The subscription
		// keeps the saver's folder in step with later config changes.
		if (handWriter == null || currentRoom != room)
		{
			LiveHandsFileSaver saver = new LiveHandsFileSaver(ConfigRooms.Instance.GetLiveHandsSavingDirectory(room));
			handWriter = new HandWriter(filenamePrefix, saver, new LiveHandAutoImporter(), ZenreVex.Common.LogSessions.PokerMaster);
			currentRoom = room;
			Workflow.EventAggregator.GetEvent<Common.CompositeEvents.SingletonChanged<ConfigRooms>>().Subscribe(delegate(ConfigRooms config)
			{
				saver.RootFolder = config.GetLiveHandsSavingDirectory(room);
			});
		}
		return handWriter;
	}
}
