/*
 * Holds the player states of one table and answers queries over them by identity, seat number,
 * dealer flag and active flag. It also turns them into seat-indexed stack and snapshot structures.
 * ApplyFilter sets each player's active flag from an id or display name, and Hero, AnyActive and
 * FirstActive read that flag, so a filter must be applied before they can find anyone.
 * ApplyBindings pushes per-seat hand data into the players, IsSubsetOf compares two collections,
 * and WriteToInspector logs every entry. All of these work on the public Players list.
 */
using System.Collections.Generic;
using System.Linq;
using ActionFiltering;
using App.Choices;
using Gurock.SmartInspect;
using HandHistoryExport;
using HandModels;
using ZenreVex.Common;
using ZenreVex.HandScreening;
using JalriVo.Common;
using Placeholders;

namespace HandFrameBuilding
{
  public class PlayerCollection
  {
    public int GetCount()
    {
      return Players.Count;
    }

    public bool AnyActive()
    {
      // A player whose active flag is null counts as inactive.
      return Players.Any((PlayerSeatState player) => player.IsActive?.Current() ?? false);
    }

    public PlayerSeatState FirstActive()
    {
      return Players.FirstOrDefault((PlayerSeatState player) => player.IsActive?.Current() ?? false);
    }

    public PlayerSeatState FindByIdOrName(long id, string name)
    {
      // An id of 0 or -1 is treated as absent, so only the name can match; otherwise a player
      // matching either the id or the name is returned, the first in list order winning.
      return Players.FirstOrDefault((PlayerSeatState player) => (id != 0L && id != -1L && player.Identity?.Uuid?.Current() == (long?)id) || (!string.IsNullOrWhiteSpace(name) && player.Identity?.ShowId?.Current() == name));
    }

    public PlayerSeatState FindById(long id)
    {
      return Players.FirstOrDefault((PlayerSeatState player) => player.Identity?.Uuid?.Current() == (long?)id);
    }

    public PlayerSeatState FindByNumber(int number)
    {
      return Players.FirstOrDefault((PlayerSeatState player) => player.Identity?.SeatNumber?.Current() == number);
    }

    public int IndexOfMarked()
    {
      // The dealer is the first player whose dealer flag is set; a null flag counts as not dealer.
      return Players.IndexOf((PlayerSeatState player) => player.IsDealer?.Current() ?? false);
    }

    public PlayerSeatState FirstMarked()
    {
      return Players.FirstOrDefault((PlayerSeatState player) => player.IsDealer?.Current() ?? false);
    }

    public int DealerSeatIndex() => IndexOfMarked();

    public PlayerSeatState Dealer() => FirstMarked();

    /// <summary>
    /// The hero is the player ApplyFilter marked active.
    /// </summary>
    public PlayerSeatState Hero() => FirstActive();

    public int? GetTablePositionIndex(PlayerId key) => FindIndexOf(key);

    /// <summary>
    /// The stacks at a table of seatCount seats. Players read without seat numbers (a dump's) sit
    /// in list order.
    /// </summary>
    public StackSizesSet FindBySeat(int seatCount)
    {
      if (Players.All((PlayerSeatState player) => player?.Identity?.SeatNumber == null))
      {
        // Example: seatCount 3 with two players gives stacks [player 0, player 1, null]; players
        // past seatCount are dropped.
        return new StackSizesSet(Enumerable.Range(0, seatCount).Select(index => index < Players.Count ? (double?)Players[index]?.StackSize?.Current() : null));
      }
      return ToSnapshot(seatCount).ToStackSizesSet();
    }

    public SeatsSnapshot ToSnapshot(int seatCount)
    {
      // Seat numbers are 1-based, so array slot 0 holds seat 1; players numbered above seatCount
      // are left out.
      SnapshotSeat[] seats = new SnapshotSeat[seatCount];
      for (int index = 0; index < seatCount; index++)
      {
        int seatNumber = index + 1;
        PlayerSeatState player = FindByNumber(seatNumber);
        int? stack = player?.StackSize?.Current();
        // Seats whose player has a null, default or -1 uuid stay null in the snapshot, the same as
        // empty seats.
        if (player != null && !player.Identity.Uuid.IsNullOrDefault<int>() && player.Identity.Uuid.Current() != -1)
        {
          // The integer stack is widened to double; a null stack stays null.
          seats[index] = new SnapshotSeat
          {
            SeatNumber = seatNumber,
            IsDealer = player.IsDealer?.Current() ?? false,
            Stack = ((stack != null) ? new double?((double)stack.Value) : null)
          };
        }
      }
      return new SeatsSnapshot(seats);
    }

    public int? FindIndexOf(PlayerId key)
    {
      // The key is matched against each player's identity converted to its transfer form.
      int num = Players.IndexOf((PlayerSeatState player) => player.Identity.ToDto().A(key));
      if (num != -1)
      {
        // The found index is returned negated: index 2 gives -2 and index 0 gives 0, while no
        // match gives null.
        return new int?(-num);
      }
      return null;
    }

    public bool IsSubsetOf(PlayerCollection other)
    {
      if (other == null)
      {
        return false;
      }
      // A larger collection can never be contained in a smaller one.
      if (GetCount() > other.GetCount())
      {
        return false;
      }
      // Because the count check passed, other.Players[index] is in range for players compared by
      // position.
      for (int index = 0; index < Players.Count; index++)
      {
        PlayerSeatState player = Players[index];
        // Players with a seat number are matched to the same seat in the other collection; players
        // without one are compared with the entry at the same list position.
        if (player.Identity?.SeatNumber != null)
        {
          PlayerSeatState otherPlayer = other.FindByNumber(player.Identity.SeatNumber.Current());
          if (otherPlayer == null)
          {
            return false;
          }
          if (!player.SameStateAs(otherPlayer))
          {
            return false;
          }
        }
        else if (!player.SameStateAs(other.Players[index]))
        {
          return false;
        }
      }
      return true;
    }

    public void ApplyFilter(long id, string name)
    {
      // An id of 0 together with an empty or "0" name means no filter, and every existing flag is
      // left as it was.
      if (id == 0L && (name == "0" || string.IsNullOrWhiteSpace(name)))
      {
        return;
      }
      foreach (PlayerSeatState player in Players)
      {
        // Matching by uuid takes precedence. Players with a null or -1 uuid fall back to name
        // matching, and players fitting neither branch keep their previous flag.
        if (id != 0L && player.Identity.Uuid != null && player.Identity.Uuid.Current() != -1)
        {
          player.IsActive = new FlagValidator(player.Identity.Uuid.Current() == id);
        }
        else if (!name.IsZeroOrNullOrWhitespace() && player.Identity.ShowId != null)
        {
          player.IsActive = new FlagValidator(player.Identity.ShowId.Current() == name);
        }
      }
    }

    public void ApplyBindings(HandState state)
    {
      // Hand data is looked up by seat, so players without a seat number are skipped.
      foreach (PlayerSeatState player in from candidate in Players
      where candidate.Identity.SeatNumber != null
      select candidate)
      {
        HandPlayer handPlayer = state.HandMemory.a(player.Identity.SeatNumber.Current());
        if (handPlayer != null)
        {
          player.ApplyHandUpdate(handPlayer, state.Info.A(state.Info.VariantInfo.Blinds.a));
        }
      }
    }

    public bool AllValid()
    {
      // An empty collection counts as valid.
      return Players.All((PlayerSeatState player) => player.IsReady());
    }

    public InspectorViewerContext WriteToInspector(InspectorViewerContext context)
    {
      foreach (PlayerSeatState player in Players)
      {
        // Null entries are written as text rather than dereferenced.
        if (player == null)
        {
          context.AppendLine("NULL");
        }
        else
        {
          context.StartGroup($"Player {player.Identity?.Uuid}");
          player.WriteInspectorContext(context);
        }
      }
      return context;
    }

    public List<PlayerSeatState> Players = new List<PlayerSeatState>();
  }
}
