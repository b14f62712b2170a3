/*
 * Routes integrated messages to per-window builders keyed by window handle, creating each builder
 * lazily under one lock. State packets go to a DumpObserver, and screenshot messages or bytes go
 * to a MessageReceiver. Both kinds of builder for a window share one DumpHandler from
 * GetTableController. Raw messages from other sources are dropped while the API source is active
 * for the room. Every handler logs exceptions and does not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ActionFiltering;
using ByteReading;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Integration;
using ZenreVex.Integration.Services;
using ZenreVex.Poker;
using Placeholders;

namespace Screening
{
	public class HandsScreeningController : ControllerBase
	{
		/// <summary>
		/// One DumpObserver per window, fed by HandlePokerMasterPacket.
		/// </summary>
		private readonly Dictionary<nint, DumpObserver> _handleHandModelPackageBuilders =
			new Dictionary<nint, DumpObserver>();

		/// <summary>
		/// One MessageReceiver per window, shared by HandleScreenShot and HandleScreenShotData.
		/// </summary>
		private readonly Dictionary<nint, MessageReceiver> _handleScreenShotBuilders =
			new Dictionary<nint, MessageReceiver>();

		/// <summary>
		/// One DumpHandler per window, created by GetTableController and handed to both builder
		/// kinds.
		/// </summary>
		private readonly Dictionary<nint, DumpHandler> _pokerMasterTableCtxs =
			new Dictionary<nint, DumpHandler>();

		/// <summary>
		/// Guards all three dictionaries. GetTableController takes it again while it is already
		/// held, which works because C# locks are reentrant for the same thread.
		/// </summary>
		private readonly object _lockObj = new object();

		private readonly CalsaLiaApiActivityMonitor _hand2NoteApiActivityMonitor =
			Workflow.Get<CalsaLiaApiActivityMonitor>();

		/// <summary>
		/// Raised once per newly created table controller while the lock is held, so a slow handler
		/// stalls every message.
		/// </summary>
		public Action<DumpHandler> TableControllerCreated;

		/// <summary>
		/// Unlike HandleRawMessage this path applies no source filter, and other message types are
		/// ignored.
		/// </summary>
		public override void HandleMessage(IntegratedMessage msg)
		{
			object objMsg = msg.ExtractMsg();
			if (objMsg is IpcPacket integratedMsg)
			{
				HandlePokerMasterPacket(integratedMsg, DateTime.Now);
			}
			else if (objMsg is IpcPacketWithRoom screenShotPartial)
			{
				HandleScreenShot(screenShotPartial, DateTime.Now);
			}
		}

		public override void HandleRawMessage(byte[] body, int offset, IntegratedMessageSources source)
		{
			object objMsg = BinaryIntegratedMessageHelper.ExtractMsg(body, offset);
			if (objMsg is IpcPacket integratedMsg)
			{
				// While the API source reports activity for this room, copies of the same data
				// from other sources are ignored.
				if (source != IntegratedMessageSources.CalsaLiaApi &&
				    _hand2NoteApiActivityMonitor.IsApiActive(Rooms.PokerMaster))
					return;

				HandlePokerMasterPacket(integratedMsg, DateTime.Now);
			}
			else if (objMsg is IpcPacketWithRoom screenShotPartial)
			{
				if (source != IntegratedMessageSources.CalsaLiaApi &&
				    _hand2NoteApiActivityMonitor.IsApiActive(Rooms.PokerMaster))
					return;

				HandleScreenShot(screenShotPartial, DateTime.Now);
			}
		}

		public void HandlePokerMasterPacket(IpcPacket integratedMsg, DateTime timeStamp)
		{
			try
			{
				DumpObserver packetBuilder;
				lock (_lockObj)
				{
					if (!_handleHandModelPackageBuilders.TryGetValue(integratedMsg.WindowHandle, out packetBuilder))
					{
						DumpHandler tableController = GetTableController(integratedMsg.WindowHandle, timeStamp);
						_handleHandModelPackageBuilders.Add(integratedMsg.WindowHandle,
							packetBuilder = new DumpObserver(tableController,
								integratedMsg.WindowHandle));
					}
				}

				// The lock covers only lookup and creation; the builder runs outside it.
				packetBuilder.HandleStateChanged(integratedMsg, timeStamp);
			}
			catch (Exception e)
			{
				LogSessions.Screening.LogExceptionUnique(
					"in HandsScreeningController.HandlePokerMasterPacketIntegratedMsg",
					e, null, Level.Warning);
			}
		}

		public void HandleScreenShot(IpcPacketWithRoom integratedMsg, DateTime timeStamp)
		{
			try
			{
				MessageReceiver screenShotBuilder;
				lock (_lockObj)
				{
					if (!_handleScreenShotBuilders.TryGetValue(integratedMsg.WindowHandle, out screenShotBuilder))
					{
						DumpHandler tableController = GetTableController(integratedMsg.WindowHandle, timeStamp);
						_handleScreenShotBuilders.Add(integratedMsg.WindowHandle,
							screenShotBuilder =
								new MessageReceiver(tableController, integratedMsg.WindowHandle));
					}
				}

				screenShotBuilder.OnMessage(integratedMsg, timeStamp);
			}
			catch (Exception e)
			{
				LogSessions.Screening.LogExceptionUnique(
					"in HandsScreeningController.HandlePokerMasterScreenShotMsg",
					e, null, Level.Warning);
			}
		}

		public void HandleScreenShotData(IntPtr hwnd, byte[] bytes, DateTime timeStamp)
		{
			try
			{
				MessageReceiver screenShotBuilder;
				lock (_lockObj)
				{
					if (!_handleScreenShotBuilders.TryGetValue(hwnd, out screenShotBuilder))
					{
						DumpHandler tableController = GetTableController(hwnd, timeStamp);
						_handleScreenShotBuilders.Add(hwnd,
							screenShotBuilder = new MessageReceiver(tableController, hwnd));
					}
				}

				// Bytes and messages for the same handle reach the same receiver, since both use
				// one dictionary.
				screenShotBuilder.PublishBytes(bytes, timeStamp);
			}
			catch (Exception e)
			{
				LogSessions.Screening.LogExceptionUnique(
					"in HandsScreeningController.HandlePokerMasterScreenShotMsg",
					e, null, Level.Warning);
			}
		}

		public DumpHandler GetTableController(nint hndl, DateTime timeStamp)
		{
			lock (_lockObj)
			{
				if (!_pokerMasterTableCtxs.TryGetValue(hndl, out DumpHandler tableController))
				{
					// With TableContext enabled the host handle is zero and no proxy is created;
					// otherwise the client child window is searched for.
					IntPtr hostHndl =
						!TableContext.IsEnabled ? FindPokerClientHndl(hndl) : IntPtr.Zero;
					TableContext tableCtx = new TableContext(Rooms.PokerMaster,
						LogSessions.GetPokerMasterTableSession(hndl),
						hndl != IntPtr.Zero && !TableContext.IsEnabled
							? new TableHudScreeningProxy(hostHndl) : null)
					{
						TableHandle = hostHndl
					};
					// The controller is built around the host handle but stored under the original
					// handle.
					_pokerMasterTableCtxs.Add(hndl, tableController = new DumpHandler(hostHndl, tableCtx, timeStamp));
					TableControllerCreated?.Invoke(tableController);
				}

				return tableController;
			}
		}

		/// <summary>
		/// Returns the first child window whose client area is smaller than the parent's by more
		/// than 1e-06 but by under 30 in width and under 50 in height. E.g. parent 816x639 and
		/// child 800x600 give borders 16 and 39, so that child is chosen. Returns zero when none
		/// fits or the parent area is unavailable.
		/// </summary>
		private static IntPtr FindPokerClientHndl(IntPtr hndl)
		{
			Rect? parentRect = Common.WinApiHelper.SafeNativeMethods.GetClientArea(hndl);
			if (parentRect != null)
			{
				IEnumerable<nint> windowHandles = Common.WinApiHelper.SafeNativeMethods.FindChildWindows(hndl);
				foreach (IntPtr childHndl in windowHandles)
				{
					Rect? childRect = Common.WinApiHelper.SafeNativeMethods.GetClientArea(childHndl);
					if (childRect == null)
						continue;

					Point borders = new Point(parentRect.Value.Width - childRect.Value.Width,
						parentRect.Value.Height - childRect.Value.Height);
					if (borders.X.IsGreaterZero(1e-06) &&
					    borders.Y.IsGreaterZero(1e-06) &&
					    borders.X < 30 && borders.Y < 50)
						return childHndl;
				}
			}

			return IntPtr.Zero;
		}
	}
}
