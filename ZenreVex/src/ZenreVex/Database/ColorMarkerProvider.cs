/*
 * ColorMarkerResult pairs a marker with a flag telling whether it was assigned automatically.
 * ColorMarkerProvider_AllRed answers every lookup with a default-constructed marker flagged as
 * automated, whatever the player or game type. Its set and user-marker members throw
 * NotImplementedException, so it serves only callers that read markers.
 */
using System;
using System.Collections.Concurrent;
using ZenreVex.Model;
using ZenreVex.Poker;
using JetBrains.Annotations;
using ProtoBuf;

namespace ZenreVex.Database
{
	public class ColorMarkerResult
	{
		public ColorMarkerResult(ColorMarker colorMarker, bool isAutomated)
		{
			this.ColorMarker = colorMarker;
			this.IsAutomated = isAutomated;
		}

		public ColorMarker ColorMarker;
		public bool IsAutomated;
	}

	public class ColorMarkerProvider_AllRed : IColorMarkersProvider
	{
		public void SetMarker(NicknameRoom player, ColorMarker marker)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The game type argument is ignored, and each call returns a new result object.
		/// </summary>
		public ColorMarkerResult GetMarker(NicknameRoom player, GameTypeProfile gametypeToCheckReg)
		{
			return new ColorMarkerResult(new ColorMarker(), true);
		}

		public ColorMarker GetMarkerSetByUser(NicknameRoom player)
		{
			throw new NotImplementedException();
		}


		public void SetMarker(PlayerAliasKey player, ColorMarker marker)
		{
			throw new NotImplementedException();
		}

		public ColorMarkerResult GetMarker(PlayerAliasKey player, [CanBeNull] GameTypeProfile gametypeToCheckReg)
		{
			return new ColorMarkerResult(new ColorMarker(), true);
		}

		public ColorMarker GetMarkerSetByUser(PlayerAliasKey player)
		{
			throw new NotImplementedException();
		}
	}
}
